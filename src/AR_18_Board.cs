/*
 * Pop-up board that starts hidden. Show scales in one chosen child panel over a dimmed backdrop.
 * The close button on its last child hides the board and shows contro.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class AR_18_Board : SingletonBehaviourBase<AR_18_Board>
{
    public AR_18_UIContro contro;
    private CanvasGroup canvasGroup;
    private Image img;
    private Transform childParent;

    public AudioPlayer audioPlayer1;
    protected override void Awake()
    {
        base.Awake();
        // The backdrop starts fully transparent and fades in only after the scale-in has finished.
        img = transform.GetComponent<Image>();
        img.color = Color.clear;
        transform.localScale = Vector3.zero;
        // Content panels sit under the first child, and the close button must be the last direct
        // child, so the hierarchy order matters.
        childParent = transform.GetChild(0);
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.blocksRaycasts = false;

        transform.GetChild(transform.childCount - 1).GetComponent<Button>().onClick
            .AddListener(() =>
            {
                audioPlayer1.audioKey = "点击";
                audioPlayer1.Play();
                Hide();
                contro.Show();
            });
    }


    /// <summary>
    /// Only the panel at index stays active. An index outside the range hides every panel but still
    /// scales the board in.
    /// </summary>
    public void Show(int index)
    {
        for (int i = 0; i < childParent.childCount; i++)
        {
            if (i == index)
            {
                childParent.GetChild(index).gameObject.SetActive(true);
            }
            else
            {
                childParent.GetChild(i).gameObject.SetActive(false);
            }
        }

        // Input stays blocked until the 1.1x bounce ends. The backdrop then fades to alpha
        // 0.43137255 over 0.2s.
        transform.DOScale(Vector3.one * 1.1f, 0.35f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            canvasGroup.blocksRaycasts = true;
            img.DOFade(0.43137255f, 0.2f).SetEase(Ease.Linear);
        });
    }

    public void Hide()
    {
        img.color = Color.clear;
        for (int i = 0; i < childParent.childCount; i++)
        {
            childParent.GetChild(i).gameObject.SetActive(false);
        }
        transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.Linear);
    }
}
