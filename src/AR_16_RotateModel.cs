/*
 * Turns this object with one finger and zooms a camera's field of view with two, only while
 * enabled, since OpenRotate and CloseRotate switch the component and with it Update. The rotate
 * flag carries state across frames: a two-finger touch clears it, and only lifting every finger
 * sets it again, so a pinch that ends with one finger down does not turn into a rotation.
 */
using UnityEngine;
using ZENRARO;

public class AR_16_RotateModel : SingletonBehaviourBase<AR_16_RotateModel>
{
    private bool canZoom;
    public Camera _Camera;
    
    private float olddis;
    private float newdis;
    private Vector3 StartPosition;
    private Vector3 previousPosition;
    private Vector3 offset;
    private Vector3 finalOffset;
    private bool rotate;
    protected override void Awake()
    {
        base.Awake();
    }

    public void OpenRotate()
    {
        enabled = true;
    }

    public void CloseRotate()
    {
        enabled = false;
    }

    void Update()   //实现模型360°旋转的
    {
        if (Input.touchCount == 1)
        {
            if (rotate == false)
                return;
            Rotate();
        }
        else if (Input.touchCount >= 2)
        {
            rotate = false;
            Zoom();
        }
        else
        {
            rotate = true;
        }
        Editor_Roteta();
    }

    private void Zoom()
    {
        // Nothing happens unless canZoom is set, and then only on frames where either finger
        // moved.
        if (canZoom == false) return;
        Touch oneTouch = Input.GetTouch(0);

        if (oneTouch.phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
        {
            oneTouch = Input.GetTouch(0);
            Vector2 pos1 = oneTouch.position;
            oneTouch = Input.GetTouch(1);
            Vector2 pos2 = oneTouch.position;
            // Fingers spreading apart narrow the field of view by up to 0.2 per frame, for example
            // 30 to 29.8; pinching widens it. The Lerp factor Time.deltaTime * 100 reaches 1 at
            // 0.01 s frames, giving the full 0.2 step.
            if (IsEnlarge(oldPos01, oldPos02, pos1, pos2))
            {
                // A value past the limit snaps back on the next frame; for example, 23.6 steps to
                // 23.4 and then resets to 23.5.
                if (_Camera.fieldOfView < 23.5f)
                {
                    _Camera.fieldOfView = 23.5f;
                }
                else _Camera.fieldOfView = Mathf.Lerp(_Camera.fieldOfView, _Camera.fieldOfView -= 0.2f, Time.deltaTime * 100f);
            }
            else
            {
                if (_Camera.fieldOfView > 60.0f)
                {
                    _Camera.fieldOfView = 60.0f;
                }
                else _Camera.fieldOfView = Mathf.Lerp(_Camera.fieldOfView, _Camera.fieldOfView += 0.2f, Time.deltaTime * 100f);
            }
            // Stores this frame's finger distance for IsEnlarge to compare against next time.
            olddis = (pos1 - pos2).magnitude;
        }
    }

    private void Rotate()      //控制360°旋转的方向
    {
        if (Input.touchCount == 1)
        {
            Touch oneTouch = Input.GetTouch(0);
            if (oneTouch.phase == TouchPhase.Moved && rotate == true)
            {
                // Dragging rotates about world up at -xSpeed times the horizontal mouse axis per
                // second.
                this.transform.Rotate(Vector3.up * Input.GetAxis("Mouse X") * (-xSpeed) * Time.deltaTime, Space.World);
            }
        }
    }

    private void Editor_Roteta()
    {
       
    }
    bool IsEnlarge(Vector2 op1, Vector2 op2, Vector2 np1, Vector2 np2)//The bool value returned represents the magnification and reduction
    {
        //计算的是， 前后两次双指之间的距离， 如何比之前大就是 放大（或远离） 否则 小于之前的距离 就是缩小（或靠近）
        newdis = (np1 - np2).magnitude;
        if (newdis > olddis)
        {
            return true;
        }
        return false;
    }
    //The speed of the model's rotation with the mouse or finger
    public float xSpeed = 100;
    //Used to record position information
    //Save the position of the first touch
    Vector2 oldPos01 = Vector2.zero;
    //Save the position of the second touch
    Vector2 oldPos02 = Vector2.zero;
}
