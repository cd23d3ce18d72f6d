/*
 * Lets a pointer drag an object and reports through Inspector UnityEvents whether it was dropped
 * on one of several targets. The UI drag types move DragObject by the pointer movement between
 * OnBeginDrag, OnDrag and OnEndDrag. DetermineTheEnd compares DetermineTheEnd_DragObject with each
 * DragTarget, using canvas-relative bounds for UIDrag and distance for the other two types. A
 * match can snap the object onto the target and lock further drags, and a miss can restore the
 * position saved in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RenvaDexDragMgr : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public enum DragType
    {
        UIDrag,
        UIToSceneDrag,
        SceneDrag,
    }
    [SerializeField, Header("拖拽的类型")]
    private DragType dragType;
    private Vector2 mousePosition;

    [Header("拖拽的目标")]
    public Transform[] DragTarget;
    [Header("是否吸附")]
    public bool isAdsorb;
    [Header("是否在拖拽中结束")]
    public bool IsDragToEnd;
    [Header("被拖动的物体")]
    public Transform DragObject;
    [Header("用于检测的拖拽物")]
    public Transform DetermineTheEnd_DragObject;
    [Header("吸附距离")]
    public float DragTargetDistance = 10;
    [Header("结束是否停止")]
    public bool EndWhetherCanStop = false;
    [Header("初始位置坐标")]
    public Vector3 OldTarget;
    [Header("拖拽失败是否还原")]
    public bool WhetherDragFailedToRestore;
    [Header("拖拽结束")]
    public UnityEngine.Events.UnityEvent DragEnd;
    [Header("拖拽区域外")]
    public UnityEngine.Events.UnityEvent ExitDragArae;
    [Header("开始拖拽")]
    public UnityEngine.Events.UnityEvent OpenDrag;
    [Header("结束拖拽")]
    public UnityEngine.Events.UnityEvent ShutDrag;



    public bool isCanDrag = true;
    private Canvas _canvas;
    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor; both the dragged and
    /// the checked object default to this transform.
    /// </summary>
    private void Reset()
    {
        DragObject = transform;
        DetermineTheEnd_DragObject = DragObject;
    }
    bool isStart;
    public void Start()
    {
        // Start is public and may run again, so the guard keeps OldTarget from being overwritten
        // by a later position.
        if (isStart)
        {
            return;
        }
        isStart = true;

        OldTarget = DragObject.localPosition;

        // The first Canvas found under the scene root is the reference space for the UIDrag bounds
        // check.
        _canvas = transform.root.GetComponentInChildren<Canvas>();
    }
    bool isDraging=false;
    public void OnEnable()
    {
        // OnEnable runs before Start on first activation, so the check skips restoring an unset
        // OldTarget then; on later enables the object returns to its start position.
        if (isStart)
        {
            DragObject.localPosition = OldTarget;
        }
        isCanDrag = true;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isCanDrag) return;
       
            OpenDrag?.Invoke();
        isDraging = true;
        switch (dragType)
        {
            case DragType.UIDrag:
                // The start position is stored so OnDrag moves by the change since the previous
                // event.
                mousePosition = eventData.position;
                break;
            case DragType.UIToSceneDrag:
                mousePosition = eventData.position;
                break;
            case DragType.SceneDrag:

                break;
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (!isCanDrag) return;
        switch (dragType)
        {
            case DragType.UIDrag:
            case DragType.UIToSceneDrag:
                Vector2 deviationValue = DragObject.localPosition;
                // The screen pointer delta is added straight to the local position, e.g. local
                // (100, 50) with the pointer going from (300, 200) to (310, 195) gives (110, 45);
                // the Vector2 round trip also sets local z to 0.
                deviationValue += eventData.position - mousePosition;
                DragObject.localPosition = deviationValue;
                // With IsDragToEnd the drop test runs on every drag event, so DragEnd can fire
                // repeatedly unless EndWhetherCanStop locks dragging on the first match.
                if (IsDragToEnd)
                {
                    DetermineTheEnd();
                }
                mousePosition = eventData.position;
                break;
            case DragType.SceneDrag:
                DragObject.position = new Vector3(DragObject.position.x, DragObject.position.y, DragObject.position.z);
                if (IsDragToEnd)
                {
                    DetermineTheEnd();
                }
                break;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
       
            // ShutDrag fires and isDraging clears even when dragging is locked, since both come
            // before the isCanDrag check.
            ShutDrag?.Invoke();
        isDraging = false;
        if (!isCanDrag) return;
        if (!DetermineTheEnd())
        {
            // Without WhetherDragFailedToRestore a missed drop leaves the object where it was
            // released.
            if (WhetherDragFailedToRestore)
            {
                DragObject.localPosition = OldTarget;
            }
        }

    }

    /// <summary>
    /// 判断是否找到目标
    /// </summary>
    private bool DetermineTheEnd()
    {
        // Returns on the first target matched; ExitDragArae fires once, after the last target
        // missed. With an empty DragTarget it returns false without firing anything.
        for (int i = 0; i < DragTarget.Length; i++)
        {
            switch (dragType)
            {
                case DragType.UIDrag:
                    Bounds targetBounds = RectTransformUtility.CalculateRelativeRectTransformBounds(_canvas.transform, DragTarget[i]);
                    Bounds dragBounds = RectTransformUtility.CalculateRelativeRectTransformBounds(_canvas.transform, DetermineTheEnd_DragObject);
                    if (targetBounds.Intersects(dragBounds))
                    {
                        if (isAdsorb)
                        {
                            DragObject.position = DragTarget[i].position;
                        }
                        DragEnd?.Invoke();
                        if (EndWhetherCanStop)
                        {
                            isCanDrag = false;
                        }
                        return true;
                    }
                    if (i == DragTarget.Length - 1) ExitDragArae?.Invoke();
                    break;
                // UIToSceneDrag has no body of its own and falls through to the SceneDrag distance
                // test.
                case DragType.UIToSceneDrag:

                case DragType.SceneDrag:
                    Debug.LogError("停止");

                    // A match needs the two positions within DragTargetDistance world units,
                    // unlike the bounds overlap used for UI drags.
                    if (Vector3.Distance(DragTarget[i].position, DetermineTheEnd_DragObject.position) < DragTargetDistance)
                    {
                        if (isAdsorb)
                        {
                            DragObject.position = DragTarget[i].position;
                        }

                        DragEnd?.Invoke();
                        if (EndWhetherCanStop)
                        {
                            isCanDrag = false;
                        }
                        return true;
                    }
                    if (i == DragTarget.Length - 1) ExitDragArae?.Invoke();

                    
                    break;
            }
        }
        return false;
    }
}
