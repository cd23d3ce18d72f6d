/*
 * Shows a singleton card of pages, one GameObject in childs at a time, that the L and R buttons
 * step through. Awake hides the card at zero scale with a clear backdrop and opens it on page 0.
 * Show bounces it in and then dims the backdrop. The exit button appears only from page 3 on, and
 * Hide fades out and shrinks the card before opening Game_End.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZENRARO;

public class AR_14_Pop2 : SingletonBehaviourBase<AR_14_Pop2>
{
    public Button exit;
    public Button L;
    public Button R;
    public GameObject[] childs;

    /// <summary>
    /// Holds the page on screen; L and R change it by one and ShowOne stores the result back.
    /// </summary>
    int currentIndex = -1;
    private Image bg;

    protected override void Awake()
    {
        base.Awake();
        bg = GetComponent<Image>();
        bg.color = Color.clear;
        // The card stays invisible until Show scales it up.
        transform.localScale = Vector3.zero;

        exit.onClick.AddListener(()=> 
        {
            Hide();
        });
        L.onClick.AddListener(()=> 
        {
            currentIndex--;
            ShowOne(currentIndex);
        });
        R.onClick.AddListener(() => 
        {
            currentIndex++;
            ShowOne(currentIndex);
        });
        // ShowOne(0) shows page 0 and sets the arrows; the lines after it set the same state again
        // and also hide exit.
        ShowOne(0);

        currentIndex = 0;
        L.gameObject.SetActive(false);
        R.gameObject.SetActive(true);
        exit.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// 2D科普卡显示
    /// </summary>
    public void Show() 
    {
        RotPlane.canRot = false;
        transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBounce).OnComplete(()=>
        {
            bg.DOFade(134/255f, 0.3f).SetEase(Ease.Linear);
        });
    }

    /// <summary>
    /// 2D科普卡隐藏
    /// </summary>
    private void Hide() 
    {
        // The backdrop fades first, then the card shrinks, and Game_End opens only after both
        // tweens finish.
        bg.DOFade(0, 0.2f).SetEase(Ease.Linear).OnComplete(()=> 
        {
            transform.DOScale(Vector3.zero, 0.35f).SetEase(Ease.Linear).OnComplete(()=> 
            {
                Game_End.Instance.Open();
            });
        });
    }

    /// <summary>
    /// 显示单独
    /// </summary>
    /// <param name="index"></param>
    private void ShowOne(int index = 0) 
    {
        // Index 3 or more is the last page, with only L and exit; 0 or less shows only R and
        // leaves exit as it was; 1 or 2 shows both arrows and hides exit. Pressing R on page 2
        // gives 3, which hides R and shows exit.
        if (index >= 3)
        {
            L.gameObject.SetActive(true);
            R.gameObject.SetActive(false);
            exit.gameObject.SetActive(true);
        }
        else if (index <= 0)
        {
            L.gameObject.SetActive(false);
            R.gameObject.SetActive(true);
        }
        else if (index < 3)
        {
            L.gameObject.SetActive(true);
            R.gameObject.SetActive(true);
            exit.gameObject.SetActive(false);
        }
        currentIndex = index;
        // Only childs[index] is active; an index outside the array hides every page.
        for (int i = 0; i < childs.Length; i++)
        {
            if (index == i)
            {
                childs[i].SetActive(true);
                continue;
            }
            childs[i].SetActive(false);
        }
    }
}
