/*
 * Name label that stays shrunk to zero until Show pops in exactly one child with a bounce. Hide
 * shrinks it back within 0.05s.
 */
using DG.Tweening;
using ZENRARO;

public class AR_18_ShowName : SingletonBehaviourBase<AR_18_ShowName>
{
    protected override void Awake()
    {
        base.Awake();
        transform.localScale = UnityEngine.Vector3.zero;        
    }

    public void Hide()
    {
        transform.DOScale(UnityEngine.Vector3.zero, 0.05f).SetEase(Ease.Linear);
    }

    public void Show(int index)
    {
        // Resetting the scale to zero makes each Show replay the full bounce, even when the label
        // is already visible.
        transform.localScale = UnityEngine.Vector3.zero;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (index == i)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        transform.DOScale(UnityEngine.Vector3.one, 0.25f).SetEase(Ease.OutBounce);
    }
}
