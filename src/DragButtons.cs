/*
 * Horizontal drag selector for six foods. Dragging fades every item. On release, the food index
 * last reported by a DragButtonItem trigger picks which item returns to full opacity, where this
 * handle snaps, and what Game20Manager.foodIndex becomes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragButtons : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler {
    public CanvasGroup[] allItem;
    public Game20Manager g2m;
    public int foodIndex;
    public void OnBeginDrag(PointerEventData eventData)
    {
        for (int i = 0; i < allItem.Length; i++)
        {
            // Every item fades to 0.25; only the chosen one is restored on release, so the others
            // stay dimmed.
            allItem[i].DOFade(0.25f,0.15f);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only x changes; the pointer delta is added directly to the local position.
        transform.localPosition += new Vector3(eventData.delta.x, 0);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Snap targets step 306 units apart, from 750 for index 0 down to -780 for index 5 (750 −
        // 5 × 306). Any other index leaves the handle where it was dropped, with every item still
        // dimmed.
        switch (foodIndex)
        {
            case 0:
                // Sibling index 5 places the chosen item after the others, so it draws on top.
                allItem[0].transform.SetSiblingIndex(5);            
                transform.DOLocalMoveX(750,0.25f);
                allItem[0].DOFade(1f, 0.25f);
                g2m.foodIndex = 0;
                break;

            case 1:
                allItem[1].transform.SetSiblingIndex(5);
                transform.DOLocalMoveX(444, 0.25f);
                allItem[1].DOFade(1f, 0.25f);
                g2m.foodIndex = 1;
                break;

            case 2:
                allItem[2].transform.SetSiblingIndex(5);
                transform.DOLocalMoveX(138, 0.25f);
                allItem[2].DOFade(1f, 0.25f);
                g2m.foodIndex = 2;
                break;

            case 3:
                allItem[3].transform.SetSiblingIndex(5);
                transform.DOLocalMoveX(-168f, 0.25f);
                allItem[3].DOFade(1f, 0.25f);
                g2m.foodIndex = 3;
                break;

            case 4:
                allItem[4].transform.SetSiblingIndex(5);
                transform.DOLocalMoveX(-474f, 0.25f);
                allItem[4].DOFade(1f, 0.25f);
                g2m.foodIndex = 4;
                break;

            case 5:
                allItem[5].transform.SetSiblingIndex(5);
                transform.DOLocalMoveX(-780f, 0.25f);
                allItem[5].DOFade(1f, 0.25f);
                g2m.foodIndex = 5;
                break;

            default:
                break;
        }

        
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
