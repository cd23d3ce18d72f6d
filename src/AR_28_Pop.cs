/*
 * Runs a modal popup with a dimming backdrop. OpenPop shows one entry of pops, bounces the inner
 * panel in and then darkens the backdrop. ClosePop reverses this and turns model rotation and the
 * click targets of AR_28_ZuanJing and AR_28_DiZhen back on. Start opens entry 0 at launch and
 * disables those interactions until the first close.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

public class AR_28_Pop : SingletonBehaviourBase<AR_28_Pop>
{
    [SerializeField]
    Button exit;
    [SerializeField]
    public Transform[] pops;
    Image image;
    Transform childBg;
    protected override void Awake()
    {
        base.Awake();
        image = GetComponent<Image>();
        childBg = transform.GetChild(0);
        // The panel starts collapsed and the backdrop transparent, so nothing shows before
        // OpenPop.
        childBg.localScale = Vector3.zero;
        image.color = Alpha();
        exit.onClick.AddListener(ClosePop);
    }
    private void Start()
    {
        OpenPop(0);
        ZENRARO_RotateModel.Instance.CloseRotate();
        AR_28_ZuanJing.Instance.CloseClick();
        AR_28_DiZhen.Instance.CloseClick();
    }
    public void OpenPop(int index)
    {
        image.color = Alpha();
        // While the popup is open, the backdrop catches clicks and blocks whatever is behind it.
        image.raycastTarget = true;

        childBg.localScale = Vector3.zero;
        for (int i = 0; i < pops.Length; i++)
        {
            // Only the requested entry stays active; an index outside pops leaves every entry
            // hidden.
            if (i == index)
                pops[index].gameObject.SetActive(true);
            else
                pops[i].gameObject.SetActive(false);
        }
        // The panel overshoots to 1.15 on x and y while z stays 1, and the backdrop darkens only
        // after the bounce ends.
        childBg.DOScale(new Vector3(1.15f, 1.15f, 1f), 0.4f).SetEase(Ease.OutBounce).OnComplete(
            () => image.DOColor(Black(), 0.35f).SetEase(Ease.Flash)
            );

    }
    public void ClosePop()
    {
        // The backdrop fades first, then the panel shrinks; click blocking and the re-enabled
        // interactions wait for the fade to complete.
        image.DOColor(Alpha(), 0.2f).SetEase(Ease.Flash).OnComplete(
            () =>
            {
                childBg.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Flash);
                image.raycastTarget = false;
                SingletonBehaviourBase<AR_28_Controller>.Instance.PlayClick();
                ZENRARO_RotateModel.Instance.OpenRotate();
                AR_28_ZuanJing.Instance.OpenClick();
                AR_28_DiZhen.Instance.OpenClick();
            }
           );
    }
    Color Alpha()
    {
        return new Color(0, 0, 0, 0);
    }
    Color Black()
    {
        // 134 of 255 alpha, a black about 53% opaque.
        return new Color(0, 0, 0, 134f / 255);
    }
}
