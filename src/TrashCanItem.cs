/*
 * A clickable bin for the garbage-sorting game. Start registers pointer callbacks through
 * GameUtility and turns off each child BoxCollider. A click reports this bin to GarbageSortingMgr,
 * and SetBoxCollider switches all collected colliders together.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TrashCanItem : MonoBehaviour
{
    public Animator RubbishAnim;
    public GarbageSortingMgr.TrashCanType trashCanType;
    public BoxCollider[] boxColliders;
    public RenvaDex.Game.ShowHide ScoreChange;
    /// <summary>
    /// Editor Reset appends "_TrashCan" to names without an underscore and takes the first child
    /// Animator.
    /// </summary>
    public void Reset()
    {
        if (!this.name.Contains("_"))
        {
            this.name += "_TrashCan";
        }
        RubbishAnim = this.GetComponentInChildren<Animator>();
    }
    public void Start()
    {
        // Colliders are gathered once here; ones added later are not switched.
        boxColliders = this.GetComponentsInChildren<BoxCollider>();
        GameUtility.OnEventTrigger(this.gameObject, EventTriggerType.PointerClick, PointerClick);
        GameUtility.OnEventTrigger(this.gameObject, EventTriggerType.PointerEnter, PointerEnter);
        GameUtility.OnEventTrigger(this.gameObject, EventTriggerType.PointerExit, PointerExit);
        // The bin starts with its colliders off, and physics raycasts cannot hit a disabled
        // collider.
        SetBoxCollider(false);
    }
    public void OnEnable()
    {
    }
    private void PointerClick(BaseEventData eventData)
    {
        GarbageSortingMgr.Instance.SelectTrashCan(this);
    }
    private void PointerEnter(BaseEventData eventData)
    {

    }
    private void PointerExit(BaseEventData eventData)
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
