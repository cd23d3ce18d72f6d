/*
 * Manages an info panel that pops in showing one page of pops and closes on its exit button. After
 * Show is called, each distinct page index opened is counted once. Once two distinct pages have
 * been counted, the finger hides and AR_6_Button's finish button appears. Closing while page 0 is
 * the saved page opens AR_6_Pop1 guide 0.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class AR_6_Pop : SingletonBehaviourBase<AR_6_Pop>
{
    /// <summary>
    /// Holds distinct page indices opened while canClick is true. Its size decides when the finish
    /// button appears.
    /// </summary>
    List<int> countedIndices = new List<int>();
    public RectTransform finger;
    public GameObject[] pops;
    public Button exitBtn;
    Transform panel;
    Image img;
    bool canClick;
    /// <summary>
    /// Stays at -1 until the first SetActiveAndTween call, which Start makes with page 0.
    /// </summary>
    private int saveIndex = -1;

    public AudioPlayer ap1;

    protected override void Awake()
    {
        base.Awake();
        panel = transform.GetChild(0);
        img = GetComponent<Image>();

        exitBtn.onClick.AddListener(() => 
        {
            ap1.audioKey = "点击";
            ap1.Play();
            ClosePop();
        });
        finger.gameObject.SetActive(true);
    }

    void Start()
    {
        SetActiveAndTween();
    }

    /// <summary>
    /// The object is deactivated only in the panel tween's completion, so it stays active during
    /// the 0.35s shrink.
    /// </summary>
    void ClosePop()
    {
        exitBtn.transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.OutBounce);
        panel.transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.OutBounce).OnComplete(()=> 
        {
            gameObject.SetActive(false);
            if (saveIndex == 0)
            {
                AR_6_Pop1.Instance.OpenPop(0);
            }
        });
    }

    public void Show()
    {
        finger.gameObject.SetActive(true);
        canClick = true;
    }


    public void SetActiveAndTween(int index = 0)
    {
        saveIndex = index;

        Color color = img.color;
        // The background is fully transparent while the panel scales in, and gets its fixed alpha
        // only after the scale-in completes.
        img.color = new Color(color.r, color.g, color.b, 0);
        exitBtn.transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        for (int i = 0; i < pops.Length; i++)
        {
            if (i == index)
            {
                pops[i].SetActive(true);
            }
            else
            {
                pops[i].SetActive(false);
            }
        }

        panel.transform.localScale = Vector3.zero;
        exitBtn.transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBounce);
        panel.transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBounce).OnComplete(()=> 
        {
            img.color = new Color(color.r, color.g, color.b, 0.8235294f);
        }); ;

        // Start's call with page 0 happens before Show, while canClick is false, so it is not
        // counted. For example, opening page 1 and then page 0 after Show brings the count to 2
        // and unlocks the finish button.
        if (canClick && !countedIndices.Contains(index))
        {
            countedIndices.Add(index);
            if (index == 1)
            {
                var fingerPos = finger.anchoredPosition3D;
                // The first time page 1 is counted, the finger moves down 230 units.
                finger.anchoredPosition3D = new Vector3(fingerPos.x, fingerPos.y - 230, fingerPos.z);
                Debug.Log("INDEX:" + index);
            }

            if (countedIndices.Count >= 2)
            {
                finger.gameObject.SetActive(false);
                AR_6_Button.Instance.OpenComplete();
            }
        }
    }
}
