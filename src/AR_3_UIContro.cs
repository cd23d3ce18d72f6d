/*
 * Runs the flower-clock AR screen: a title popup, a bottom hint bar, tappable buds, bloom
 * animations, a flower card, an info panel and labels that follow the buds. Start opens the title,
 * and its close button slides the hint bar up and enables tracking. A tap that hits a bud under
 * "Flower" locks that bud, moves it to the origin and plays the matching bloom. When the bloom's
 * event fires, the flower card appears 1.5 s later. The card's button opens the info panel, whose
 * close button ends that bud in SingleEnd. The sprite arrays and the child lists are all indexed
 * by the bud's sibling index, and LostReset undoes a bud still in progress.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;
using RenvaDex.Game;

public class AR_3_UIContro : SingletonBehaviourBase<AR_3_UIContro>
{
    public AudioPlayer ap1, ap2;

    public Transform pop;
    public Transform down;
    public Transform flowerInfo;
    public Transform flower;
    public Transform AR_buds;
    public Transform _ARflowerCenter;
    public Transform textArray;
    public Sprite[] buds;
    public Sprite[] flowers;
    public Sprite[] setARFlowers;
    /// <summary>
    /// lockOne blocks new taps while a bud is in progress. lockIndex is that bud's sibling index,
    /// or -1 when no bud is locked.
    /// </summary>
    public bool lockOne;
    Vector3 savePos;
    public int lockIndex = -1;

    /// <summary>
    /// Number of finished buds. The twelfth finish (count 12, past 11) opens the end screen.
    /// </summary>
    int count = 0;
    Tweener tweener;
    Tweener tweener1;
    public Camera currentCam;

    protected override void Awake()
    {
        base.Awake();
        UI_Event();
        ResetUI();
    }
    // Start is called before the first frame update
    void Start()
    {
        PopTitle();
    }

    // Update is called once per frame
    void Update()
    {
        // GetMouseButton stays true while the button is held, so setting lockOne on a hit stops a
        // held press from locking a second bud.
        if (Input.GetMouseButton(0) && !lockOne)
        {
            Debug.Log("点击屏幕");
            RaycastHit hit;
            Ray ray = currentCam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.transform.parent.name == "Flower")
                {
                    Debug.Log("点中花");
                    lockOne = true;
                    // The sibling index under "Flower" becomes lockIndex and selects the matching
                    // bloom, sprites, info page and label.
                    lockIndex = hit.collider.transform.GetSiblingIndex();
                    BudToCenter(hit.collider.transform);
                }
            }
        }
        // Runs every frame so the labels keep following the buds as the camera moves.
        TransTextPos();
    }

    public void TransTextPos() {
        RectTransform canvas = transform.parent.GetComponent<RectTransform>();
        for (int i = 0; i < AR_buds.childCount; i++)
        {
            Vector3 worldPos = AR_buds.GetChild(i).position;
            Vector2 uiPos = WorldToUGUIPosition(canvas,currentCam, worldPos);
            // Assumes textArray has at least as many children as AR_buds, matched by index; the
            // 50-unit offset shifts each label left of its bud. The canvas point, counted from its
            // bottom-left corner, is turned into a world position through the canvas.
            textArray.GetChild(i).position = canvas.TransformPoint(new Vector3(uiPos.x-50+canvas.rect.x,uiPos.y+canvas.rect.y,0));
        }
    }
    public static Vector2 WorldToUGUIPosition(RectTransform canvasRectTransform, Camera camera, Vector3 worldPosition)
    {
        // Example: viewport (0.5, 0.25) on a 1080x1920 canvas gives (540, 480), measured from the
        // canvas's bottom-left corner.
        Vector2 normalizedViewPoint = camera.WorldToViewportPoint(worldPosition);
        return new Vector2(canvasRectTransform.rect.width * normalizedViewPoint.x, canvasRectTransform.rect.height * normalizedViewPoint.y);
    }

    /// <summary>
    /// 丢失后重置UI
    /// </summary>
    public void LostReset()
    {
        // Cancels a pending Wait so the flower card does not appear after the target is lost.
        StopAllCoroutines();
        if(ap2!=null)
            ap2.Stop();
        for (int i = 0; i < _ARflowerCenter.childCount; i++)
        {
            Animator anim = _ARflowerCenter.GetChild(i).GetComponent<Animator>();
            // Rewinds Bloom to its first frame before hiding, so the next activation starts the
            // bloom from the beginning.
            anim.Play("Bloom",0,0);
            anim.gameObject.SetActive(false);
        }
        flower.localScale = Vector3.zero;
        flower.gameObject.SetActive(false);
        flowerInfo.localScale = Vector3.zero;
        flowerInfo.gameObject.SetActive(false);
        // Killing the move tween without completing it skips its OnComplete, so the bud's position
        // is put back from savePos below.
        tweener.Kill();
        tweener1.Kill();
        lockOne = false;
        if (lockIndex != -1)
        {
            SpriteRenderer mySprite = AR_buds.GetChild(lockIndex).GetComponent<SpriteRenderer>();
            mySprite.enabled = true;
            mySprite.sprite = buds[lockIndex];

            flowerInfo.GetChild(lockIndex).gameObject.SetActive(false);
            AR_buds.GetChild(lockIndex).position = savePos;
        }
        lockIndex = -1;
        textArray.gameObject.SetActive(false);
    }

    /// <summary>
    /// 移动到扫描加图片中心
    /// </summary>
    /// <param name="trans"></param>
    void BudToCenter(Transform trans){
        PlayClick();
        savePos = trans.position;
        // Moves the bud to the world origin in 0.35 s. On completion it shows the bloom child at
        // the same sibling index, plays the sound, hides the bud sprite and returns the bud to
        // savePos so its slot is kept.
        tweener1 = trans.DOMove(Vector3.zero, 0.35f).SetEase(Ease.Linear).OnComplete(() => {
            int index = trans.GetSiblingIndex();
            _ARflowerCenter.GetChild(index).gameObject.SetActive(true);
            _ARflowerCenter.GetChild(index).GetComponent<AnimatorEx>().Play("Bloom");

            if (ap2 != null)
            {
                ap2.audioKey = "开花音效";
                ap2.Play();
            }
            trans.GetComponent<SpriteRenderer>().enabled = false;
            trans.position = savePos;
        });
    }

    /// <summary>
    /// UI事件
    /// </summary>
    void UI_Event()
    {
        // Buttons are found by fixed child positions: title close is pop child 0's child 1, the
        // card button is flower child 1, and the info close button is flowerInfo's last child.
        pop.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() => {
            PlayClick();
            PopTitle(true);
        });
        flower.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayClick();
            flower.gameObject.SetActive(false);
            flowerInfo.localScale = Vector3.zero;
            flowerInfo.gameObject.SetActive(true);
            Debug.Log("lockIndex: " + lockIndex);
            // Shows the page for the locked bud plus the last child, the close button.
            flowerInfo.GetChild(lockIndex).gameObject.SetActive(true);
            flowerInfo.GetChild(flowerInfo.childCount-1).gameObject.SetActive(true);
            tweener =  flowerInfo.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack);
        });

        flowerInfo.GetChild(flowerInfo.childCount-1).GetComponent<Button>().onClick.AddListener(()=> {
            PlayClick();
            flowerInfo.localScale = Vector3.zero;
            Debug.Log("lockIndex: " + lockIndex);
            flowerInfo.GetChild(lockIndex).gameObject.SetActive(false);
            flowerInfo.gameObject.SetActive(false);
            _ARflowerCenter.GetChild(lockIndex).gameObject.SetActive(false);
            // SingleEnd still reads lockIndex, so it must run before lockIndex is cleared.
            SingleEnd();
        });

        for (int i = 0; i < _ARflowerCenter.childCount; i++)
        {
            // A new local on each iteration gives each listener its own transform instead of the
            // shared loop variable.
            Transform curTrans = _ARflowerCenter.GetChild(i);
            _ARflowerCenter.GetChild(i).GetComponent<AnimatorEx>().unityEvent.AddListener(() => { 
                PlayEndEvent(curTrans);
            });
        }
    }

    void PlayClick() {
        if (ap1 == null)
            return;
        ap1.audioKey = "点击";
        ap1.Play();
    }

    void PlayTips() {
        if (ap1 == null)
            return;
        ap1.audioKey = "提示";
        ap1.Play();
    }


    /// <summary>
    /// 单个结束
    /// </summary>
    void SingleEnd() {
        SpriteRenderer mySprite = AR_buds.GetChild(lockIndex).GetComponent<SpriteRenderer>();
        mySprite.enabled = true;
        // Shows the bloomed sprite and disables the collider so a finished bud cannot be tapped
        // again. It also reveals that bud's label.
        mySprite.sprite = setARFlowers[lockIndex];
        if (!textArray.gameObject.activeSelf)
        {
            textArray.gameObject.SetActive(true);
        }
        AR_buds.GetChild(lockIndex).GetComponent<BoxCollider>().enabled = false;
        textArray.GetChild(lockIndex).gameObject.SetActive(true);
        lockIndex = -1;
        lockOne = false;
        count++;
        if (count > 11)
        {
            HideDown();
            Game_End.Instance.Open();
        }

    }

    void PlayEndEvent(Transform trans) {

        // A bloom event that arrives after LostReset cleared lockIndex only cancels pending waits.
        if (lockIndex == -1)
        {
            StopAllCoroutines();
            return;
        }
        StartCoroutine("Wait");
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1.5f);
        StopAllCoroutines();
        // lockIndex is checked again because LostReset may have cleared it during the 1.5 s delay.
        if (lockIndex == -1)
        {
            yield return null;
        }
        else
        {
            flower.localScale = Vector3.zero;
            flower.gameObject.SetActive(true);
            if (flower.childCount > 0 && lockIndex != -1)
            {
                flower.GetChild(0).GetComponent<Image>().sprite = flowers[lockIndex];
            }
            flower.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack);
        }
    }
    
    void SetFlower() {
        Image img = flower.GetChild(0).GetComponent<Image>();
    }

    public void ShowDown()
    {
        // When every bud is done, the end screen reopens instead of the hint.
        if (count > 11)
        {
            Game_End.Instance.Open();
            textArray.gameObject.SetActive(true);
            return;
        }
        PlayTips();
        textArray.gameObject.SetActive(true);
        RectTransform rect = down.GetComponent<RectTransform>();
        SetStr1();
        // The bar slides from its hidden y of -310.5, set in ResetUI and HideDown, to 310.5.
        rect.DOAnchorPos3DY(310.5f, 0.35f).SetEase(Ease.Linear).OnComplete(()=> {
        });
    }

    public void SetStr2() {
        down.GetComponent<RectTransform>().GetChild(0).GetComponent<TextMeshProUGUI>().text = "用手点击花苞，看看会发生什么吧？";
        // Labels come back on each found once at least one bud is finished.
        if(count>0&& !textArray.gameObject.activeSelf)
            textArray.gameObject.SetActive(true);
    }

    public void SetStr1() {
        down.GetComponent<RectTransform>().GetChild(0).GetComponent<TextMeshProUGUI>().text = "请继续扫描花时钟展项！";
    }

    public void HideDown() {
        RectTransform rect = down.GetComponent<RectTransform>();
        rect.DOAnchorPos3DY(-310.5f, 0.35f).SetEase(Ease.Linear );
    }

    /// <summary>
    /// 弹出顶部提示
    /// </summary>
    void PopTitle(bool playBack=false) {
        Image backdrop = pop.GetComponent<Image>();
        Transform trans = pop.GetChild(0);
        // Close path used by the title button: it shows the hint bar, then enables tracking only
        // after the title has shrunk, so targets found earlier are ignored.
        if (playBack)
        {
            backdrop.color = Color.clear;
            ShowDown();
            trans.DOScale(Vector3.zero, 0.35f).SetEase(Ease.Linear).OnComplete(()=> {
                AR_3_Tracker.Instance.StartTrack();
            });
            return;
        }
        backdrop.color = Color.clear;
        trans.localScale = Vector3.zero;
        // Open path: grows the title, then fades the backdrop to partial opacity.
        trans.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(()=> {
            backdrop.DOFade(0.5294118f, 0.2f).SetEase(Ease.Linear);
        });
    }

    void ResetUI() {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
        // Activates every child, then deactivates all except the first and last, so the title
        // stays visible. The down bar is reactivated whatever its index and parked at y -310.5.
        for (int i = 0; i < transform.childCount-1; i++)
        {
            if (i != 0)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        down.gameObject.SetActive(true);
        RectTransform rect = down.GetComponent<RectTransform>();
        var downPos = rect.anchoredPosition3D;
        rect.anchoredPosition3D = new Vector3(downPos.x, -310.5f, downPos.z);
    }
}
