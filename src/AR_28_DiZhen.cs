/*
 * Makes the earthquake object clickable: a click on its BoxCollider calls the controller's DiZhen,
 * and OpenClick and CloseClick turn the collider on or off.
 */
using UnityEngine;
using ZENRARO;

public class AR_28_DiZhen : SingletonBehaviourBase<AR_28_DiZhen>
{
    BoxCollider boxCollider;
    protected override void Awake()
    {
        base.Awake();

        boxCollider = GetComponent<BoxCollider>();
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
        AR_28_Controller.Instance.DiZhen();
    }
}
