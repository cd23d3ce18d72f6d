/*
 * Keeps a brain overlay pinned to a world-space point on screen each frame, and moves the earpods
 * with it. The UI controller calls Show to light and pulse one region, ResetBrain to show every
 * region, and SuoXiao and FangDa to shrink and restore it. A single click on the lit brain is
 * accepted after each Show. That click hides the second tip and opens the board entry for the
 * controller's selectedIndex.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class PosBrain : SingletonBehaviourBase<PosBrain> {
    public Transform pos;
    private RectTransform rectTransform;
    private Tweener tweener;
    private Image region;
    private Image image;
    public RectTransform earpods;
    public AR_18_UIContro contro;
    /// <summary>
    /// Set true by Show, and cleared by ResetBrain and by the first accepted click, which limits
    /// acceptance to one click per Show.
    /// </summary>
    private bool canClick;
    public AudioPlayer audioPlayer1;

    protected override void Awake() {
        base.Awake();
        rectTransform = GetComponent<RectTransform>();
        // Screens taller than 1920 pixels get the overlay at 1.1 scale; others get 1.
        if(Screen.height > 1920) {
            rectTransform.localScale = Vector3.one * 1.1f;
        } else {
            rectTransform.localScale = Vector3.one;
        }
        
        image = GetComponent<Image>();
        // The base image starts transparent and every region is hidden until ResetBrain or Show
        // runs.
        image.color = new Color(1, 1, 1, 0);
        for(int i = 0; i < rectTransform.childCount; i++) {
            rectTransform.GetChild(i).gameObject.SetActive(false);
        }
        GetComponent<Button>().onClick.AddListener(delegate {
            if(canClick) {
                audioPlayer1.audioKey = "点击";
                audioPlayer1.Play();
                contro.Tips2Hide();
                AR_18_Board.Instance.Show(AR_18_UIContro.selectedIndex);
                canClick = false;
            }
        });
    }
    
    // Start is called before the first frame update
    void Start() {
        
    }

    void OnEnable() {
        
    }

    public void FangDa() {
        // Scales to 1.1 over 0.35 s. The controller calls this when leaving the Balance item, to
        // undo SuoXiao's shrink to 0.63.
        rectTransform.DOScale(Vector3.one * 1.1f, 0.35f).SetEase(Ease.Linear);
    }

    public void SuoXiao() {
        rectTransform.DOScale(Vector3.one * 0.63f, 0.35f).SetEase(Ease.Linear);
    }
    
    /// <summary>
    /// Shows only child index; if index is out of range region keeps the previous region and that
    /// one is animated.
    /// </summary>
    public void Show(int index) {
        StopAnim();
        canClick = true;
        for (int i = 0; i < rectTransform.childCount; i++) {
            if(index == i) {
                region = rectTransform.GetChild(index).GetComponent<Image>();
                region.gameObject.SetActive(true);
            } else {
                rectTransform.GetChild(i).gameObject.SetActive(false);
            }
        }
        // The loop uses the default restart mode, so each cycle fades toward 0.3 and then jumps
        // back to the starting alpha.
        tweener = region.DOFade(0.3f, 0.55f).SetEase(Ease.InOutCirc).SetLoops(-1);
    }

    public void ResetBrain() {
        StopAnim();
        canClick = false;
        // Makes the base brain image fully opaque and activates every region, so the whole brain
        // is shown.
        image.color = new Color(1, 1, 1, 1);
        for (int i = 0; i < rectTransform.childCount; i++) {
            rectTransform.GetChild(i).gameObject.SetActive(true);
        }
    }

    public void StopAnim() {
        if(tweener != null) {
            tweener.Kill();
        }
        
        if(region != null) {
            // After the pulse is killed, the last pulsed region is brought back to full opacity so
            // it is not left partly faded.
            region.DOFade(1f, 0.1f).SetEase(Ease.Linear);
        }
    }

    
    // Update is called once per frame
    void Update() {
        // Both objects follow the world point's screen position every frame, so they keep tracking
        // it as the camera moves.
        rectTransform.position = Camera.main.WorldToScreenPoint(pos.position);
        earpods.position = Camera.main.WorldToScreenPoint(pos.position);
    }
}
