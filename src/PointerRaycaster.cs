using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Casts a ray from the main camera through the pointer each frame and hands what it hits on,
/// e.g. to the AR_17 helix hover.
/// </summary>
public class PointerRaycaster : MonoBehaviour
{
    public UnityEvent<RaycastHit> onHit = new UnityEvent<RaycastHit>();

    void Update()
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            return;
        }

        Vector3 pointer = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
        if (Physics.Raycast(cam.ScreenPointToRay(pointer), out RaycastHit hit))
        {
            onHit.Invoke(hit);
        }
    }
}
