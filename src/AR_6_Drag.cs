/*
 * Lets the user drag this object in screen space. If it stays in contact with an object named
 * "PingZi" while their centres are under 2.3 units apart, it locks in place, turns off both
 * BoxColliders and calls AR_6_Button.ChanRao. Otherwise, releasing the mouse snaps it back to a
 * fixed local point.
 */
using UnityEngine;
using ZENRARO;
using DG.Tweening;

public class AR_6_Drag : MonoBehaviour
{
    Vector3 screenPos;
    Vector3 offset;
    Vector3 localSave;

    bool isTrigger;

    void Awake()
    {
        localSave = new Vector3(1.35f, 1f, 0f);
    }

    private void OnMouseDown()
    {
        if (isTrigger)
            return;
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        // The offset includes the object's screen depth in z, since mousePosition has z 0. This
        // lets ScreenToWorldPoint keep the object at its original depth and under the same grab
        // point.
        offset = screenPos - Input.mousePosition;
    }

    private void OnMouseUp()
    {
        if (isTrigger)
            return;
        ResetLocalPos();
    }

    private void OnTriggerEnter(Collider other)
    {
        
    }

    private void OnTriggerStay(Collider other)
    {
        // This runs on every physics step while the contact lasts. Turning off both colliders ends
        // the contact, so ChanRao is called only once.
        if (other.name == "PingZi" && Vector3.Distance(transform.position,other.transform.position) < 2.3f)
        {
            isTrigger = true;
            AR_6_Pop1.Instance.ClosePop(0);
            GetComponent<BoxCollider>().enabled = false;
            other.GetComponent<BoxCollider>().enabled = false;
            AR_6_Button.Instance.ChanRao();
        }
    }

    void ResetLocalPos()
    {
        transform.localPosition = localSave;
    }

    private void OnMouseDrag()
    {
        if (isTrigger)
            return;
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition + offset);
    }
}
