/*
 * Makes this object a clickable scene trigger: a mouse-down forwards to AR_28_Controller.ZuanJing,
 * but only while the BoxCollider is enabled. Awake disables the collider, and AR_28_Pop switches
 * it through OpenClick and CloseClick.
 */
using UnityEngine;
using ZENRARO;
using DG.Tweening;

public class AR_28_ZuanJing : SingletonBehaviourBase<AR_28_ZuanJing>
{
    BoxCollider boxCollider;
    protected override void Awake()
    {
        base.Awake();
        boxCollider = GetComponent<BoxCollider>();
        boxCollider.enabled = false;
    }
    public void OpenClick()
    {
        boxCollider.enabled = true;
    }
    public void CloseClick()
    {
        boxCollider.enabled = false;
    }
    private void OnMouseDown()
    {
        SingletonBehaviourBase<AR_28_Controller>.Instance.ZuanJing();
    }
}
