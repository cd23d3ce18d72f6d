/*
 * Rotates this object in world space while the first touch is moving. The drag delta is divided by
 * 8 to give degrees: a vertical drag turns the object about X, and a horizontal drag turns it
 * about Y with the sign flipped. A 40-pixel drag to the right gives -5 degrees about Y.
 */
using UnityEngine;

namespace Game27
{
    public class RotateObj : MonoBehaviour
    {
        float RoatedSpeed = 100f;
        public bool roate;
        void Start()
        {
            roate = false;
        }

        // Update is called once per frame
        void Update()
        {



            if (Input.touchCount >= 1)
            {

                Touch touch = Input.GetTouch(0);

                // The Began frame carries no drag delta, so nothing rotates on it.
                if (touch.phase == TouchPhase.Began)
                {
                    return;
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    roate = true;
                    if (touch.phase == TouchPhase.Moved & roate == true)
                    {
                        Vector2 TouchDeltaPosition = touch.deltaPosition / 8f;
                        transform.Rotate(new Vector3(TouchDeltaPosition.y, -TouchDeltaPosition.x, 0), Space.World);
                    }
                }
            }
        }
    }
}
