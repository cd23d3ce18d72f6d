/*
 * Watches for a two-finger spread with one finger on each half of the screen, or for a right mouse
 * click. On either one it hides outLayer, starts the controller's earth sequence with OpenEarth,
 * and disables its own GameObject, which stops these checks.
 */
using UnityEngine;

public class AR_28_CenterDrag : MonoBehaviour
{
    Vector2 oldPos1 = Vector2.zero;
    Vector2 oldPos2 = Vector2.zero;

    float distance1;
    float distance2;

    public GameObject outLayer;

    void Update()
    {
        DragCenter();
    }

    void DragCenter()
    {

        if (Input.GetMouseButtonDown(1))
        {
            outLayer.gameObject.SetActive(false);
            AR_28_Controller.Instance.OpenEarth();
            gameObject.SetActive(false);
        }



        // A start is recorded only when touch 0 is left of the middle and touch 1 is right of it.
        // The middle uses integer halving, so a screen 1080 wide splits at 540. distance1 keeps
        // the gap between the fingers at that moment.
        if (Input.touchCount > 1 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began) &&
           (Input.GetTouch(0).position.x < Screen.width / 2 && Input.GetTouch(1).position.x > Screen.width / 2))
        {
            oldPos1 = Input.GetTouch(0).position;
            oldPos2 = Input.GetTouch(1).position;
            distance1 = (Vector2.Distance(oldPos1, oldPos2));
        }

        // oldPos1 stays zero until a start is recorded, so moves made before that are ignored.
        if (oldPos1 == Vector2.zero || oldPos1 == Vector2.zero)
        {
            return;
        }


        if (Input.touchCount > 1 && (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved))
        {

            var newPos1 = Input.GetTouch(0).position;
            var newPos2 = Input.GetTouch(1).position;

            // Both fingers must have moved more than 50 pixels from their starts and stay on their
            // own sides. A gap wider than distance1, for example 400 growing to 460, counts as a
            // spread.
            if (Input.GetTouch(0).position.x < Screen.width / 2 && Input.GetTouch(1).position.x > Screen.width / 2
                && Vector2.Distance(oldPos1, newPos1) > 50 && Vector2.Distance(oldPos2, newPos2) > 50)
            {
               
                distance2 = (Vector2.Distance(newPos1, newPos2));             
                if (distance2 > distance1)
                {
                    outLayer.gameObject.SetActive(false);
                    AR_28_Controller.Instance.OpenEarth();
                    this.gameObject.SetActive(false);
                }
            }
        }
    }
}
