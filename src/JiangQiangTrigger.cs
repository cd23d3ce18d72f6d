/*
 * Responds when an object named "Jiao" stays in this trigger. That object's collider is turned off
 * so it counts once, its renderer is turned on, and it bounces from zero back to its own scale.
 * After the bounce, the tips1 circle at its sibling index is hidden, and the object shrinks away
 * 2s later. The second hit opens guide 3, deactivates this trigger's parent and calls SetShuiGang
 * to unlock the tank button.
 */
using DG.Tweening;
using UnityEngine;

public class JiangQiangTrigger : MonoBehaviour
{
    int count;
    private void Awake()
    {
        count = 0;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name == "Jiao")
        {
            Transform trans = other.transform;
            other.GetComponent<BoxCollider>().enabled = false;
            // The scale is saved before zeroing so the bounce returns to the object's original
            // size.
            var scale = other.transform.localScale;
            other.transform.localScale = Vector3.zero;
            other.GetComponent<MeshRenderer>().enabled = true;

            AR_6_Button.Instance.PlayAp2("胶枪");
            trans.DOScale(scale, 0.35f).SetEase(Ease.OutBounce).OnComplete(()=>{
                int index = trans.GetSiblingIndex();
                AR_6_Button.Instance.SetHideCircle(index);
                count++;
                if (count >= 2)
                {
                    AR_6_Pop1.Instance.OpenPop(3);
                    // Deactivating this object's parent stops further trigger checks, while the
                    // tween on trans still continues.
                    transform.parent.gameObject.SetActive(false);
                    AR_6_Button.Instance.SetShuiGang();
                }
                trans.DOScale(Vector3.zero, 0.3f).SetDelay(2);
            });
            
        }
    }
}
