/*
 * A bottom sheet that slides a child panel up with one of its children shown. Awake caches every
 * child of the panel into pops and parks the panel at minus half its height. ShowPop selects a
 * child and slides up to plus half the height, and HidePop slides 50 units below the parked spot.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class AR_28_Pop1 : SingletonBehaviourBase<AR_28_Pop1>
{
    GameObject[] pops;
    RectTransform childImg;
    protected override void Awake()
    {
        base.Awake();
        childImg = transform.GetChild(0).GetComponent<RectTransform>();
        // Example: a panel 300 high parks at y -150, ShowPop lifts it to 150 and HidePop drops it
        // to -200.
        childImg.anchoredPosition3D = new Vector3(0, -childImg.sizeDelta.y / 2, 0);
        pops = new GameObject[childImg.childCount];
        for (int i = 0; i < childImg.childCount; i++)
        {
            pops[i] = childImg.GetChild(i).gameObject;
        }

    }
    public void HidePop()
    {
        childImg.DOAnchorPos3DY(-childImg.sizeDelta.y / 2 - 50, 0.3f).SetEase(Ease.Linear);
    }
    public void ShowPop(int index, float delay = 0)
    {
        // The panel is reset to the parked spot on every call, so the slide always replays from
        // the same start, even when it is already up.
        childImg.anchoredPosition3D = new Vector3(0, -childImg.sizeDelta.y / 2, 0);
        for (int i = 0; i < childImg.childCount; i++)
        {
            if (i == index)
                pops[i].SetActive(true);
            else
                pops[i].SetActive(false);
        }
        // delay holds back only the slide; which child is visible changes at once.
        childImg.DOAnchorPos3DY(childImg.sizeDelta.y / 2, 0.38f).SetEase(Ease.Flash).SetDelay(delay);

    }


}
