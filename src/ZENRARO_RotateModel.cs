/*
 * Turns one-finger drags into spins around the model's up axis, and, when canZoom is set,
 * two-finger pinches into field-of-view changes on _Camera. Update picks the mode from the touch
 * count. The rotate flag blocks spinning after a pinch until every finger has lifted. rotateEvent
 * fires once, on the first spin after each OpenRotate.
 */
using UnityEngine;
using ZENRARO;
using UnityEngine.Events;

public class ZENRARO_RotateModel : SingletonBehaviourBase<ZENRARO_RotateModel>
{
    public UnityEvent rotateEvent;
    bool isRotate;

    public Camera _Camera;
    public bool canZoom = false;
    public float xSpeed = 100f;
    Vector2 oldPos01 = Vector2.zero;
    Vector2 oldPos02 = Vector2.zero;

    float olddis;
    float newdis;

    Vector3 StartPosition;
    Vector3 previousPosition;
    Vector3 offset;
    Vector3 finalOffset;



    protected override void Awake()
    {
        base.Awake();
    }

    public void OpenRotate()
    {
        // Enabling the component lets Update run again, and clearing isRotate lets rotateEvent
        // fire again.
        enabled = true;
        isRotate = false;
    }

    public void CloseRotate()
    {
        enabled = false;
    }

    bool rotate = false;

    void Update()
    {
        if (Input.touchCount == 1)
        {
            if (!rotate)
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

    void Zoom()
    {
        if (!canZoom)
            return;

        // Spreading the fingers lowers the field of view by up to 0.2 per moved frame, with a
        // floor of 23.5 (23.6 drops to 23.4, then snaps to 23.5). Pinching raises it, capped at
        // 60. Each step is exactly 0.2 whenever Time.deltaTime*100 reaches 1, that is, at 100 fps
        // or slower.
        if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
        {
            Vector2 newPos01 = Input.GetTouch(0).position;
            Vector2 newPos02 = Input.GetTouch(1).position;
            if (IsEnlarge(oldPos01, oldPos02, newPos01, newPos02))
            {
                if (_Camera.fieldOfView < 23.5f)
                    _Camera.fieldOfView = 23.5f;
                else
                    _Camera.fieldOfView = Mathf.Lerp(_Camera.fieldOfView, _Camera.fieldOfView -= 0.2f, Time.deltaTime * 100);
            }
            else
            {
                if (_Camera.fieldOfView > 60)
                    _Camera.fieldOfView = 60;
                else
                    _Camera.fieldOfView = Mathf.Lerp(_Camera.fieldOfView, _Camera.fieldOfView += 0.2f, Time.deltaTime * 100);
            }
            // Stored for the next frame's comparison in IsEnlarge. It starts at 0, so the first
            // moved frame always reads as spreading.
            olddis = (newPos01 - newPos02).magnitude;
        }
    }

    void Rotate()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved && rotate)
            {
                // The spin amount is the Mouse X axis scaled by -xSpeed and by frame time.
                transform.Rotate(Vector3.up * Input.GetAxis("Mouse X") * -xSpeed * Time.deltaTime);
                if (!isRotate)
                {
                    rotateEvent?.Invoke();
                    isRotate = true;
                }
            }
        }
    }

    void Editor_Roteta()
    {

    }

    bool IsEnlarge(Vector2 op1, Vector2 op2, Vector2 np1, Vector2 np2)
    {
        newdis = (np1 - np2).magnitude;
        if (newdis > olddis)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
