/*
 * Lets a UI part be dragged while the static CanDrag flag is on, then checks where it is dropped
 * against a set of target rects. On pointer down it stores the offset between the pointer and the
 * part, so the part follows the pointer without jumping. On release, a drop within distance of a
 * target plays a sound, reveals the matching robot piece by sibling index, raises the shared count
 * and hides the part. When the count reaches four, the controller's HideBg runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using ZENRARO;

public class AR_24_Drag : ControParent,IDragHandler, IPointerDownHandler,IPointerUpHandler
{
    private RectTransform selfRect;
    private Vector3 savePos;
    private Vector2 offsetPos;
    public RectTransform[] checkRects;
    private AR_24_Contro contro;
   
    private void Awake()
    {
        // The controller is looked up two levels above this part.
        contro = transform.parent.parent.GetComponent<AR_24_Contro>();
        selfRect = GetComponent<RectTransform>();
        // Start position that a missed drop returns to.
        savePos = selfRect.anchoredPosition3D;
    }

    /// <summary>
    /// Drop radius, in the same units as the transforms' world positions.
    /// </summary>
    public float distance = 50;

    public void OnDrag(PointerEventData eventData)
    {
        if (AR_24_Contro.CanDrag == false)
        {
            return;
        }
        transform.position = eventData.position - offsetPos ;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (AR_24_Contro.CanDrag == false)
        {
            return;
        }
        // With the pointer at (500,300) and the part at (480,290), the offset is (20,10), and
        // OnDrag keeps the part at pointer minus (20,10).
        offsetPos = eventData.position - (Vector2)transform.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (AR_24_Contro.CanDrag == false)
        {
            return;
        }

        for (int i = 0; i < checkRects.Length; i++)
        {
            float disance = Vector3.Distance(checkRects[i].position, selfRect.position);
            Debug.Log("disatance :" + disance);
            if (disance < distance)
            {
                audioPlayer2.audioKey = "安装机器人";
                audioPlayer2.Play();
                // The sibling index picks the display child, so parts and display children must
                // share order.
                AR_24_RobotShow.Instance.ShowElement(selfRect.GetSiblingIndex());
                AR_24_Contro.num++;
                if (AR_24_Contro.num>=4)
                {
                    contro.HideBg();
                }
                selfRect.gameObject.SetActive(false);
                return;
            }
            else
            {
                // A miss tweens the part back over 0.2 s to the position saved in Awake.
                selfRect.DOAnchorPos3D(savePos, 0.2f).SetEase(Ease.Linear);
            }
           
        }
    }

   
}
