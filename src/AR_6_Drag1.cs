/*
 * Drags the object in screen space, keeping its depth and grab offset. On mouse release it returns
 * to the local position it had at Awake, so every drag ends back at the start.
 */
using UnityEngine;
using ZENRARO;
using DG.Tweening;

public class AR_6_Drag1 : MonoBehaviour
{
    Vector3 screenPos;
    Vector3 offset;
    Vector3 localSave;

    void Awake()
    {
        localSave = transform.localPosition;
    }

    private void OnMouseDown()
    {
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        offset = screenPos - Input.mousePosition;
    }

    private void OnMouseDrag()
    {
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition + offset);
    }

    private void OnMouseUp()
    {
        transform.localPosition = localSave;
    }
}
