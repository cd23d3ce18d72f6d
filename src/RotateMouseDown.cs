/*
 * Provides a clickable object that is hidden at Awake and shown by OpenObj after AR_6_Button's
 * tank tween. One click starts the model animation, hides the object again and invokes callBack.
 */
using UnityEngine;
using ZENRARO;
using UnityEngine.Events;

public class RotateMouseDown : SingletonBehaviourBase<RotateMouseDown>
{
    public UnityEvent callBack;

    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
    }

    public void OpenObj()
    {
        gameObject.SetActive(true);
    }

    void OnMouseDown()
    {
        AR_6_Button.Instance.PlayModelAnim();
        gameObject.SetActive(false);
        callBack?.Invoke();
    }
    public void nDisable()
    {
        // RemoveAllListeners clears only listeners added in code; listeners set in the inspector
        // remain.
        callBack?.RemoveAllListeners();

    }
}
