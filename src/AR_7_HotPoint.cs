/*
 * Pins each child UI element to the screen point of the same-index child under hotPointParent,
 * growing it from zero to full size each time the object is enabled.
 */
using UnityEngine;
public class AR_7_HotPoint : MonoBehaviour
{
    public Transform hotPointParent; // 实际点位的父节点
    private void OnEnable()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localScale = Vector3.zero;
        }
    }
    private void Update()
    {
        // Child i here pairs with child i of hotPointParent, so this object needs at least as many
        // children, or GetChild throws.
        for (int i = 0; i < hotPointParent.childCount; i++)
        {
            var scrennpos = Camera.main.WorldToScreenPoint(hotPointParent.GetChild(i).position);
            transform.GetChild(i).position = scrennpos;
            transform.GetChild(i).localScale = Vector3.Slerp(transform.GetChild(i).localScale, Vector3.one, Time.deltaTime * 30f);
        }
    }
}
