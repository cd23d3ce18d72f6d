/*
 * Runs a two-page panel. Awake hides the panel, the title, _12 and the button taken as child 4 of
 * pages[0]. OpenPge(0) activates the panel, resets pages[0], sweeps its fill over 1.5 s and only
 * then reveals that button. Clicking the button calls OpenPge(1), which flies pages[0] away while
 * shrinking it and then shows _12 and the title. Close hides all three.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class AR_28_Radius : SingletonBehaviourBase<AR_28_Radius>
{
    [SerializeField]
    GameObject[] pages;
    Button duibiBtn;
    public GameObject _12;
    public GameObject title;
    protected override void Awake()
    {
        base.Awake();
        // The listener below is still registered, because Awake runs to its end after the object
        // is deactivated.
        gameObject.SetActive(false);
        title.gameObject.SetActive(false);
        // pages[0] must have at least five children: the Button is child 4 and the fill Image is
        // child 1.
        duibiBtn = pages[0].transform.GetChild(4).GetComponent<Button>();
        duibiBtn.onClick.AddListener(
            () =>
            {
                duibiBtn.gameObject.SetActive(false);
                OpenPge(1);
            }
            );
        duibiBtn.gameObject.SetActive(false);
        _12.gameObject.SetActive(false);
    }

    public void Close()
    {
        _12.gameObject.SetActive(false);
        title.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
    public void OpenPge(int index)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        SingletonBehaviourBase<AR_28_Controller>.Instance.PlayClick();
        // The requested page is turned on. pages[1] is turned off when returning to page 0, but
        // page 0 stays active when page 1 opens and is scaled away instead.
        for (int i = 0; i < pages.Length; i++)
        {
            if (i == index)
            {
                pages[index].SetActive(true);
                if (index == 0)
                    pages[1].SetActive(false);
            }
        }
        switch (index)
        {
            case 0:
                RectTransform rect = pages[0].GetComponent<RectTransform>();
                // Undoes the page-1 animation: scale 1 and zero offsets stretch the rect back to
                // its anchors.
                rect.localScale = Vector3.one;
                rect.offsetMin = Vector2.zero;
                rect.offsetMax = Vector2.zero;
                Image fill = rect.GetChild(1).GetComponent<Image>();
                duibiBtn.gameObject.SetActive(false);
                fill.fillAmount = 0;
                fill.DOFillAmount(1, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
                 {
                     duibiBtn.gameObject.SetActive(true);
                 });

                // Pop1 entry 1 slides up after a 1 s delay, so it arrives while the 1.5 s fill is
                // still running.
                AR_28_Pop1.Instance.ShowPop(1, 1);
                break;
            case 1:
                RectTransform page0 = pages[0].GetComponent<RectTransform>();
                // The page moves to (-410, 86) while shrinking to zero over 0.8 s; _12 and the
                // title appear when the shrink completes.
                page0.DOAnchorPos3D(new Vector3(-410, 86, 0), 0.8f);
                page0.DOScale(Vector3.zero, 0.8f).OnComplete(() =>
                {
                     _12.gameObject.SetActive(true);
                    title.gameObject.SetActive(true);
                });

                break;
        }
    }
}
