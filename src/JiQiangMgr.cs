/*
 * Turns joystick direction events into movement. Left and right slide this object's local x by 2.6
 * times the stick strength, kept within JiQiang_X_Range. Up and down tilt JiQiang about x by 0.8
 * times the strength within JiQiang_Y_Range, and move MiaoZhuanJin's y in proportion within its
 * own range.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class JiQiangMgr : MonoBehaviour
{
    public RectTransform JiQiang;
    public RectTransform MiaoZhuanJin;
    /// <summary>
    /// Each range is (min, max) as passed to Mathf.Clamp.
    /// </summary>
    public Vector2 JiQiang_X_Range;
    public Vector2 JiQiang_Y_Range;
    public Vector2 MiaoZhuanJin_Y_Range;
    public JoystickController joystickController;

    public void Start()
    {
        // JoystickController invokes these handlers from its Update on every frame the knob sits
        // more than 25 units off rest on that axis.
        joystickController.LeftMoveEvent += MoveLeft;
        joystickController.RightMoveEvent += MoveRight;
        joystickController.UpMoveEvent += MoveUp;
        joystickController.DownMoveEvent += MoveDown;
    }
    public void MoveLeft(Vector3 pos1,Vector3 pos2,float potencyDimension)
    {
        TransformHelper.SetPositionX(transform, Mathf.Clamp(transform.localPosition.x -2.6f* potencyDimension, JiQiang_X_Range.x, JiQiang_X_Range.y));
    }
    public void MoveRight(Vector3 pos1, Vector3 pos2, float potencyDimension)
    {
        TransformHelper.SetPositionX(transform, Mathf.Clamp(transform.localPosition.x +2.6f* potencyDimension, JiQiang_X_Range.x, JiQiang_X_Range.y));


    }
    public void MoveUp(Vector3 pos1, Vector3 pos2, float potencyDimension)
    {
        TransformHelper.SetEulerAnglesX(JiQiang,Mathf.Clamp(JiQiang.localEulerAngles.x-0.8f* potencyDimension,JiQiang_Y_Range.x,JiQiang_Y_Range.y));
        // The factor (MiaoZhuanJin range width)/(JiQiang range width) converts the angle step into
        // a y step. With angles (-10, 10) and y (-100, 100), the ratio is -200/-20 = 10. An up
        // move at full strength therefore lowers the angle by 0.8 and raises y by 8.
        TransformHelper.SetPositionY(MiaoZhuanJin, Mathf.Clamp(MiaoZhuanJin.localPosition.y+ 0.8f* potencyDimension * (MiaoZhuanJin_Y_Range.x - MiaoZhuanJin_Y_Range.y)/ (JiQiang_Y_Range.x - JiQiang_Y_Range.y), MiaoZhuanJin_Y_Range.x, MiaoZhuanJin_Y_Range.y));
     
    }
    public void MoveDown(Vector3 pos1, Vector3 pos2, float potencyDimension)
    {
        TransformHelper.SetEulerAnglesX(JiQiang, Mathf.Clamp(JiQiang.localEulerAngles.x + 0.8f * potencyDimension, JiQiang_Y_Range.x, JiQiang_Y_Range.y));
        TransformHelper.SetPositionY(MiaoZhuanJin, Mathf.Clamp(MiaoZhuanJin.localPosition.y - 0.8f * potencyDimension * (MiaoZhuanJin_Y_Range.x - MiaoZhuanJin_Y_Range.y) / (JiQiang_Y_Range.x - JiQiang_Y_Range.y), MiaoZhuanJin_Y_Range.x, MiaoZhuanJin_Y_Range.y));
        

    }

}
