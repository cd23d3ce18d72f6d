/*
 * Clickable item in the sorting game. A click tweens it to Target and to Amplification scale over
 * 1 second, then hands it to GarbageSortingMgr.SelectRubbish, which records it as the item to
 * score. The manager switches its BoxColliders so that items and cans take turns accepting clicks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class RubbishItem : MonoBehaviour
{
    public Vector3 Amplification = Vector3.one;
    public string RubbishItemName;
    public GarbageSortingMgr.TrashCanType trashCanType;
    public Animator RubbishAnim;
    public Vector3 OldPos;
    public Transform Target;
    public BoxCollider[] boxColliders;
    /// <summary>
    /// Editor callback that appends _Rubbish to a name with no underscore and records the current
    /// local position as OldPos.
    /// </summary>
    public void Reset()
    {
        if (!name.Contains("_"))
        {
            name += "_Rubbish";
        }
        OldPos = transform.localPosition;
    }
    // Start is called before the first frame update
    public void Start()
    {
        RubbishAnim= GetComponentInChildren<Animator>();
        boxColliders = GetComponentsInChildren<BoxCollider>();
        GameUtility.OnEventTrigger(gameObject, EventTriggerType.PointerClick, PointerClick);
        GameUtility.OnEventTrigger(gameObject, EventTriggerType.PointerEnter, PointerEnter);
        GameUtility.OnEventTrigger(gameObject, EventTriggerType.PointerExit, PointerExit);
        SetBoxCollider(true);
    }
    public void OnEnable()
    {
    }

    /// <summary>
    /// Static, so one flag serves every item: while one item's tween runs, clicks on all items are
    /// ignored.
    /// </summary>
    public static bool isPointerClick;
    void PointerClick(BaseEventData eventData)
    {
        if (isPointerClick)
        {
            return;
        }
        isPointerClick = true;

        // Flies to Target's world position, wherever its parent lies.
        transform.DOMove(Target.position, 1f);
        // The flag clears only after SelectRubbish runs, once the scale tween completes.
        transform.DOScale(Amplification, 1f).OnComplete(() => {
  
            GarbageSortingMgr.Instance.SelectRubbish(this);
            isPointerClick = false;

        });
    
    }
    void PointerEnter(BaseEventData eventData)
    {
        

    }
    void PointerExit(BaseEventData eventData)
    {
        

    }

    public void SetBoxCollider(bool isEn)
    {
        for (int i = 0; i < boxColliders.Length; i++)
        {
            boxColliders[i].enabled = isEn;
        }
    }

}
