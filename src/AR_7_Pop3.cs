/*
 * Slides two side panels, both at Y 160. Awake parks each 30 units past half its width off its own
 * side. TweenAnim slides one of them across, remembers the direction and disables both buttons.
 * Either panel's button click runs TweenBack. It slides the remembered panel back to its parked
 * spot and then calls AR_7_Controller's State2Back. Left moves rightRect and Right moves leftRect.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ZENRARO;
public class AR_7_Pop3 : SingletonBehaviourBase<AR_7_Pop3>
{
    public enum TweenDir
    {
        Left,
        Right
    }
    public AudioPlayer ap1;
    TweenDir tweenDir;
    RectTransform leftRect;
    RectTransform rightRect;
    private Button[] buttons = new Button[2];
    protected override void Awake()
    {
        base.Awake();
        // 注意顺序！！！
        rightRect = transform.GetChild(0).GetComponent<RectTransform>();
        leftRect = transform.GetChild(1).GetComponent<RectTransform>();
        // 左边的框
        float left_X_Size = leftRect.sizeDelta.x;
        // For a 400-wide panel the x is -200 - 30 = -230. The mirrored right panel gets +230.
        leftRect.anchoredPosition3D = new Vector3(-left_X_Size / 2 - 30f, 160f, 0);
        // 右边的框
        float right_X_Size = rightRect.sizeDelta.x;
        rightRect.anchoredPosition3D = new Vector3(right_X_Size / 2 + 30f, 160f, 0);
        // 按钮1
        buttons[0] = leftRect.GetChild(1).GetComponent<Button>();
        buttons[0].onClick.AddListener(() =>
        {
            TweenBack();
        });
        // 按钮2
        buttons[1] = rightRect.GetChild(1).GetComponent<Button>();
        buttons[1].onClick.AddListener(() =>
        {
            TweenBack();
        });

    }
    private void Start()
    {

    }
    public void TweenAnim(TweenDir dir)
    {
        tweenDir = dir;
        SetRaycast(false);
        switch (dir)
        {
            case TweenDir.Left:

                // For a 400-wide rightRect this jumps to x 200 and then slides to -200 over 0.35
                // s.
                rightRect.anchoredPosition3D = Vector3.zero;
                float X_Size = rightRect.sizeDelta.x;
                rightRect.anchoredPosition3D = new Vector3(X_Size / 2, 160f, 0);
                rightRect.DOAnchorPos3DX(-X_Size / 2, 0.35f).SetEase(Ease.Linear);
                break;
            case TweenDir.Right:
                leftRect.anchoredPosition3D = Vector3.zero;
                float left_xSize = leftRect.sizeDelta.x;
                leftRect.anchoredPosition3D = new Vector3(-left_xSize / 2, 160f, 0);
                leftRect.DOAnchorPos3DX(left_xSize / 2, 0.35f).SetEase(Ease.Linear);

                break;
        }
    }
    public void TweenBack()
    {
        ap1.audioKey = "点击";
        ap1.Play();
        // tweenDir defaults to Left, the first enum value, so calling this before any TweenAnim
        // moves rightRect.
        switch (tweenDir)
        {
            case TweenDir.Left:
                float X_Size = rightRect.sizeDelta.x;
                // Returns to the parked x set in Awake (width / 2 + 30), then hands control back
                // to the controller.
                rightRect.DOAnchorPos3DX(X_Size / 2 + 30f, 0.35f).SetEase(Ease.Linear).OnComplete(OpenState2Back);
                break;
            case TweenDir.Right:
                float left_xSize = leftRect.sizeDelta.x;
                leftRect.DOAnchorPos3DX(-left_xSize / 2 - 30f, 0.35f).SetEase(Ease.Linear).OnComplete(OpenState2Back);
                break;
        }

    }
    public void OpenState2Back()
    {
        SingletonBehaviourBase<AR_7_Controller>.Instance.State2Back();
    }
    public void SetRaycast(bool interactable)
    {
        // The array holds exactly the two buttons found in Awake.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].interactable = interactable;
        }
    }
}
