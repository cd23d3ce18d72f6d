/*
 * Turns this object's children into a two-step sequence keyed by button name. Only the first
 * button starts visible. "Look" opens the hotpoints and Pop1 entry 1 and swaps to the second
 * button. "Fly" hides that button, swaps the 360 object for the flight controller, and closes the
 * hotpoints, the Pop1 entries and ZENRARO_RotateModel rotation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AR_16_Buttons : ZENRARO.SingletonBehaviourBase<AR_16_Buttons>
{
    List<Button> buttons = new List<Button>();

    [SerializeField]
    GameObject  controller;
    [SerializeField]
    GameObject _360;

    protected override void Awake()
    {
        base.Awake();
        _360.gameObject.SetActive(true);
        controller.gameObject.SetActive(false);
        // Every child must carry a Button, and OnClick indexes 0 and 1, so at least two children
        // are needed.
        for (int i = 0; i < transform.childCount; i++)
        {
            var btn = transform.GetChild(i).GetComponent<Button>();
            buttons.Add(btn);
            // btn is declared inside the loop body, so each listener captures its own button
            // rather than the last one.
            btn.onClick.AddListener(()=> { OnClick(btn); });
            if (i == 0)
            {
                buttons[i].gameObject.SetActive(true);
            }
            else
            {
                buttons[i].gameObject.SetActive(false);
            }
        }
    }

    private void OnClick(Button button) 
    {
        switch (button.name) 
        {
            case "Look":
                ZENRARO.SingletonBehaviourBase<AR_16_HotPoint>.Instance.OpenHotPoint();
                buttons[0].gameObject.SetActive(false);
                buttons[1].gameObject.SetActive(true);
                ZENRARO.SingletonBehaviourBase<AR_16_Pop1>.Instance.OpenPop(1);
                break;
            case "Fly":
                Debug.Log("Fly");
                ZENRARO.SingletonBehaviourBase<AR_16_Pop1>.Instance.ResetPop();
                buttons[1].gameObject.SetActive(false);
                controller.gameObject.SetActive(true);
                _360.gameObject.SetActive(false);
                ZENRARO.SingletonBehaviourBase<AR_16_HotPoint>.Instance.CloseHotPoint();
                ZENRARO.SingletonBehaviourBase<ZENRARO_RotateModel>.Instance.CloseRotate();
                break;
        }

    }

}
