/*
 * Turns its object about the Y axis while the mouse or a single touch drags across it, and does
 * nothing while the shared static canRot is false.
 */
using UnityEngine;
using UnityEngine.Events;

public class RotPlane : MonoBehaviour
{
    public float sensitive = 1.5f;
    float value = 0;
    Vector3 startPoint;
    Vector3 endPoint;

    /// <summary>
    /// Static, so one value gates every RotPlane; AR_14_Contro and AR_14_Pop2 set it.
    /// </summary>
    public static bool canRot;

    private void OnMouseDrag()
    {
        // Drags with more than one touch are ignored.
        if (Input.touchCount > 1)
        {
            return;
        }
        if (canRot == false)
        {
            return;
        }

        endPoint = Input.mousePosition;
        // Uses the movement since the last call: a 10-pixel drag to the right with sensitive 1.5
        // turns the object -15 degrees, and resetting startPoint makes the next call measure only
        // new movement.
        value = endPoint.x - startPoint.x;
        transform.Rotate(new Vector3(0, -value * sensitive, 0));
        startPoint = Input.mousePosition;
    }

    private void OnMouseUp()
    {
        if (Input.touchCount > 1)
        {
            return;
        }
        value = 0;
    }

    private void OnMouseDown()
    {
        if (Input.touchCount > 1)
        {
            return;
        }
        // Records where the drag starts, so the first OnMouseDrag measures from this point.
        startPoint = Input.mousePosition;
    }

    public void SetTrue()
    {
        canRot = true;
    }

}
