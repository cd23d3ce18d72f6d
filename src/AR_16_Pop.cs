/*
 * Shows one panel at a time in a modal popup. OpenPop records the index, activates that panel,
 * bounces the shared container in and fades in a dim backdrop; ClosePop clears the backdrop,
 * shrinks the container and then hides the recorded panel. Opening calls CloseRotate on
 * ZENRARO_RotateModel and closing calls OpenRotate. Panels 1 and 2 are two-page scroll views whose
 * continue button slides to page two and reveals the exit button. Panel 0 opens at Start, and
 * closing it opens Pop1 entry 0.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class AR_16_Pop : SingletonBehaviourBase<AR_16_Pop>
{
    public AudioPlayer ap1;
    public GameObject[] pops;
    int _index = -1;

    Image image;
    Transform transChild;
    protected override void Awake()
    {
        base.Awake();
        transChild = transform.GetChild(0);
        // The container starts collapsed and the backdrop clear, so nothing shows until OpenPop.
        transChild.localScale = Vector3.zero;
        image = GetComponent<Image>();
        image.color = Color.clear;
        ButtonEvent();
    }

    private void Start()
    {
        OpenPop(0);
    }

    public void PlayClick(string key = "点击") 
    {
        ap1.audioKey = key;
        ap1.Play();
    }
    private void ButtonEvent()
    {
        // Children are found by fixed position: panels 0 and 3 have the exit at child 2, while
        // panels 1 and 2 have the scroll view at 3, continue at 4, exit at 5 and two page dots at
        // 6 and 7.
        var exit0 = pops[0].transform.GetChild(2).GetComponent<Button>();
        var exit1 = pops[1].transform.GetChild(5).GetComponent<Button>();
        var exit2 = pops[2].transform.GetChild(5).GetComponent<Button>();
        var exit3 = pops[3].transform.GetChild(2).GetComponent<Button>();
        // Exit on the two-page panels stays hidden until continue is pressed.
        exit1.gameObject.SetActive(false);
        exit2.gameObject.SetActive(false);

        exit0.onClick.AddListener(ClosePop);
        exit1.onClick.AddListener(ClosePop);
        exit2.onClick.AddListener(ClosePop);
        exit3.onClick.AddListener(ClosePop);
        var continue1 = pops[1].transform.GetChild(4).GetComponent<Button>();
        var continue2 = pops[2].transform.GetChild(4).GetComponent<Button>();

        var content1 = pops[1].transform.GetChild(3).GetComponent<ScrollRect>().transform.GetChild(0).GetChild(0);
        var content2 = pops[2].transform.GetChild(3).GetComponent<ScrollRect>().transform.GetChild(0).GetChild(0);

        var point1 = pops[1].transform.GetChild(6).GetComponent<Image>();
        var point2 = pops[1].transform.GetChild(7).GetComponent<Image>();

        var point3 = pops[2].transform.GetChild(6).GetComponent<Image>();
        var point4 = pops[2].transform.GetChild(7).GetComponent<Image>();

        continue1.onClick.AddListener(()=> 
        {
            PlayClick();
            continue1.gameObject.SetActive(false);
            exit1.gameObject.SetActive(true);
            // Slides the content left to x = -825 (-800 on panel 2) over 0.35 s, then swaps the
            // dot colours to mark page two.
            content1.GetComponent<RectTransform>().DOAnchorPos3DX(-825, .35f).SetEase(Ease.Linear).OnComplete(()=> 
            {
                point1.color = Color.green;
                point2.color = Color.white;
            });
        });

        continue2.onClick.AddListener(()=> 
        {
            PlayClick();
            continue2.gameObject.SetActive(false);
            exit2.gameObject.SetActive(true);
            content2.GetComponent<RectTransform>().DOAnchorPos3DX(-800, .35f).SetEase(Ease.Linear).OnComplete(()=> 
            {
                 point3.color = Color.green;
                 point4.color = Color.white;
            });
          
            
        });
    }

    private void ClosePop()
    {
        PlayClick();
        // Turning off the backdrop's raycast target stops it catching clicks while the panel
        // shrinks.
        GetComponent<Image>().raycastTarget = false;
        image.color = Color.clear;
        // The closing pop is kept here, since another may open before the shrink finishes.
        int index = _index;
        transChild.DOScale(Vector3.zero, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
        {
            pops[index].SetActive(false);
            switch (index) 
            {
                case 0:
                    SingletonBehaviourBase<AR_16_Pop1>.Instance.OpenPop(0);
                    break;
            }
        });
        SingletonBehaviourBase<ZENRARO_RotateModel>.Instance.OpenRotate();
        
    }

    public void OpenPop(int index, float delay = 0)
    {
        PlayClick("提示");
        SingletonBehaviourBase<ZENRARO_RotateModel>.Instance.CloseRotate();
        GetComponent<Image>().raycastTarget = true;
        transform.GetChild(0).gameObject.SetActive(true);
        _index = index;
        pops[_index].SetActive(true);
        // Only the bounce-in waits for delay; the backdrop fade starts at once.
        transChild.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBounce).SetDelay(delay);
        image.DOColor(Black(), .3f).SetEase(Ease.Flash);
        // Panels 1 and 2 reset to page one on every open: continue shown, exit hidden, dots back
        // to white and green, and scroll position zeroed.
        if (index > 0 && index < 3)
        {
            var continueBtn = pops[index].transform.GetChild(4).GetComponent<Button>();
            var exitbtn = pops[index].transform.GetChild(5).GetComponent<Button>();
            continueBtn.gameObject.SetActive(true);
            exitbtn.gameObject.SetActive(false);
            var scrollrect = pops[index].transform.GetChild(3).GetComponent<ScrollRect>();
            StartCoroutine(WaitForOneFrame(scrollrect));

            var p1 = pops[index].transform.GetChild(6).GetComponent<Image>();
            var p2 = pops[index].transform.GetChild(7).GetComponent<Image>();

            p1.color = Color.white;
            p2.color = Color.green;

            Debug.Log(scrollrect.horizontalNormalizedPosition);
        }
    }
    private IEnumerator WaitForOneFrame(ScrollRect scrollRect)
    {
        // Waits for the end of the frame before zeroing, so the reset lands after the
        // just-activated panel has gone through that frame.
        yield return new WaitForEndOfFrame();
        scrollRect.horizontalNormalizedPosition = 0;

    }

    /// <summary>
    /// Black at 134/255 alpha, about 53% opacity.
    /// </summary>
    private Color Black()
    {
        return new Color(0, 0, 0, 134f / 255f);
    }


}
