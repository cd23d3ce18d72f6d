/*
 * Slides a panel between a hidden Y of -242.5 and a shown Y of 242.5, showing one text block at a
 * time. A continue button moves the AR_7_Controller flow on. Each ShowPop with isActive true shows
 * the button once the slide-in ends and raises step. So after the nth such call, a click runs case
 * n of the switch. Clicks at other step values only play the sound.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ZENRARO;
public class AR_7_Pop2 : SingletonBehaviourBase<AR_7_Pop2>
{
    public AudioPlayer ap1;
    public GameObject[] texts;
    public RectTransform bg;
    public Button continueBtn;
    int step = 0;
    protected override void Awake()
    {
        base.Awake();
        // Starts at the same hidden height that HidePop and Hide use (208 + 34.5 = 242.5,
        // negated).
        bg.anchoredPosition3D = new Vector3(0, -(208 + 34.5f), 0);
        continueBtn.gameObject.SetActive(false);
        continueBtn.onClick.AddListener(() =>
        {
            ap1.audioKey = "点击";
            ap1.Play();
            // step is never reset, so each case runs only while step holds that value.
            switch (step)
            {
                case 1:
                    SingletonBehaviourBase<ZENRARO_RotateModel>.Instance.CloseRotate();
                    SingletonBehaviourBase<AR_7_Controller>.Instance.DuanKaiShow();
                    HidePop();
                    break;
                case 2:
                    SingletonBehaviourBase<AR_7_Controller>.Instance.State2();
                    continueBtn.gameObject.SetActive(false);
                    break;
                case 3:
                    SingletonBehaviourBase<AR_7_Controller>.Instance.WaitToState2();
                    continueBtn.gameObject.SetActive(false);
                    break;
            }
        });
    }
    public void ShowPop(int index, bool isActive = false)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            if (i == index)
            {
                ap1.audioKey = "提示";
                ap1.Play();
                texts[index].gameObject.SetActive(true);
            }
            else
            {
                texts[i].gameObject.SetActive(false);
            }
        }
        bg.DOAnchorPos3DY(208 + 34.5f, 0.35f).SetEase(Ease.Flash).OnComplete(() =>
        {
            // The button and the step increase wait for the 0.35 s slide to finish, so a click
            // can't arrive mid-slide.
            continueBtn.gameObject.SetActive(isActive);
            if (isActive)
            {
                step++;
            }
        });
    }
    public void HidePop()
    {
        continueBtn.gameObject.SetActive(false);
        bg.DOAnchorPos3DY(-(208 + 34.5f), 0.35f).SetEase(Ease.Linear);
    }
    public void Hide()
    {
        // Snaps to the hidden height at once without a tween, keeping the current x and z.
        Vector3 v = bg.anchoredPosition3D;
        bg.anchoredPosition3D = new Vector3(v.x, -(208 + 34.5f), v.z);
    }
}
