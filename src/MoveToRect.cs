/*
 * Lets the user drag a UI element and drop it onto MoveToRectReceiver targets. While dragging, the
 * element's pivot follows the pointer directly, clamped to the screen and optionally to moveZone.
 * On release, its bounds are tested against each active receiver in root-canvas space. If a
 * receiver accepts uniqueId, the element glides onto that receiver and onComplete fires. Otherwise
 * it glides back to the recorded original position, unless freeMove is set, and fires onWrong,
 * then onMoveAtBack on arrival. LateUpdate runs every glide, and any drag cancels it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(RectTransform))]
public class MoveToRect : MonoBehaviour,IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public bool allowInverse = true;
    /// <summary>
    /// With useLerp this is a per-second closing rate: at 3 and a 0.016 s frame, each frame covers
    /// about 4.8% of the remaining gap. With SmoothDamp it is the smooth time in seconds.
    /// </summary>
    public float lerpSpeed = 3.0f;
    public bool interactable = true;
    public bool useLerp = true;
    
    private RectTransform _moveRect;
    private Canvas _rootCanvas;
    /// <summary>
    /// World-space home position that a missed drop returns to. It is set in Awake, RecordPosition
    /// and ForceSetOriginalPosition.
    /// </summary>
    private Vector3 _orignalPos;
    private Vector3 _targetPos;

    /// <summary>
    /// True while LateUpdate is moving the element toward _targetPos.
    /// </summary>
    private bool _lerp;
    /// <summary>
    /// Marks the current glide as a return home, so onMoveAtBack fires when it arrives.
    /// </summary>
    private bool _dragBack;

    /// <summary>
    /// Checked in array order on release; the first active receiver that accepts the drop wins.
    /// </summary>
    public MoveToRectReceiver[] TargetRects;
    public RectTransform moveZone;

    void Awake()
    {
        _moveRect = GetComponent<RectTransform>();
        // The array holds this object's canvases, nearest first, and rootCanvas walks up to the
        // topmost one. CheckTarget needs that common space to compare bounds. With no canvas,
        // _rootCanvas stays null.
        var canvas= _moveRect.GetComponentsInParent<Canvas>();
        if(canvas!=null && canvas.Length>0)
        {
            _rootCanvas= canvas[0];
            _rootCanvas = _rootCanvas.rootCanvas;
        }
        isComplete = false;
        // Captured once here, so if layout moves the element later, RecordPosition must be called
        // to update the home position.
        _orignalPos = _moveRect.position;
    }

    /// <summary>
    /// 记录当前位置为原始位置
    /// </summary>
    public void RecordPosition()
    {
        if(_moveRect != null)
        {
            _orignalPos = _moveRect.position;
        }
    }

    /// <summary>
    /// 强制设置原始位置
    /// </summary>
    public void ForceSetOriginalPosition(Vector3 worldPos)
    {
        _orignalPos = worldPos;
    }

    /// <summary>
    /// Snaps straight home with no glide and no onMoveAtBack event.
    /// </summary>
    public void ResetState()
    {
        _lerp = false;
        if(_moveRect != null)
        {
            _moveRect.position = _orignalPos;
        }
        isComplete = false;
    }

    void LateUpdate()
    {
        if (_lerp)
        {
            if (useLerp)
            {
                // Vector3.Lerp clamps its factor to 1, so a very long frame lands on the target in
                // one step.
                _moveRect.position = Vector3.Lerp(_moveRect.position, _targetPos, lerpSpeed * Time.deltaTime);
            }
            else 
            {
                // The velocity field carries SmoothDamp's speed between frames and must persist
                // across calls.
                _moveRect.position = Vector3.SmoothDamp(_moveRect.position, _targetPos, ref velocity, lerpSpeed);
            }
            
            
            // Neither mode lands exactly on the target, so this 0.01-unit threshold ends the
            // glide. The position is left within that distance rather than snapped.
            if ((_moveRect.position - _targetPos).magnitude < 0.01f)
            {
                _lerp = false;
                // Only return glides set _dragBack, so successful drops and MoveTo calls never
                // raise onMoveAtBack.
                if (_dragBack)
                {
                    onMoveAtBack?.Invoke();
                    _dragBack = false;
                }
            }
        }
    }

    void CheckOnRelease( )
    {
        bool hitTarget = false;
        if(TargetRects!=null)
        for (int i = 0; i < TargetRects.Length; i++)
        {
            // activeSelf checks only the receiver's own flag, not whether its parents are active.
            if (TargetRects[i].gameObject.activeSelf)
            {
                var target = TargetRects[i];
                hitTarget = CheckTarget(target);
                if(hitTarget)
                    break;
            }
        }

        if (hitTarget)
        {
            _dragBack = false;
            onComplete?.Invoke();
            isComplete = true;
        }
        else
        {
            // With freeMove the element stays where it was dropped, but onWrong still fires.
            if(!freeMove)
            {
                _lerp = true;
                _dragBack = true;
                _targetPos = _orignalPos;
            }            
            onWrong?.Invoke();
            isComplete = false;
        }
    }

    /// <summary>
    /// Matched against each receiver's receiveIds in MoveToRectReceiver.IsRight.
    /// </summary>
    public int uniqueId;
    public bool freeMove;
    
    bool CheckTarget(MoveToRectReceiver TargetRect)
    {
        // Both rects are expressed in the root canvas's local space, so their bounds can be
        // compared however deeply each one is nested.
        var bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(_rootCanvas.transform, _moveRect);
        var boundsT = RectTransformUtility.CalculateRelativeRectTransformBounds(_rootCanvas.transform, TargetRect.GetRectTransform());

        // The overlap is tested first, so IsRight marks the id as received only on a drop onto
        // this receiver.
        if (bounds.Intersects(boundsT) && TargetRect.IsRight(uniqueId))
        {
            // The result is not used here; CheckFull raises the receiver's own onComplete once all
            // of its ids have been marked.
            TargetRect.CheckFull();
            _targetPos = TargetRect.GetRectTransform().position;
            _lerp = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// For camera and world-space canvases, the screen point is projected onto this element's rect
    /// plane through the canvas camera. An overlay canvas uses screen pixels as world units, so the
    /// point is returned unchanged.
    /// </summary>
    private Vector3 ScreenToWorldPosition(Vector3 screenPos)
    {
        switch (_rootCanvas.renderMode)
        {
            case RenderMode.WorldSpace:
            case RenderMode.ScreenSpaceCamera:
                var camera = _rootCanvas.worldCamera;
                Vector3 world;
                RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform,screenPos,camera,out world);
                return world;
            default:
                return screenPos;
        }
    }

    public bool isComplete;
    public UnityEvent onSelected;
    public UnityEvent onDragging;
    public UnityEvent onUnSelected;
    public UnityEvent onComplete;
    public UnityEvent onWrong;

    public UnityEvent onMoveAtBack;

    private Vector3 velocity ;
    
    public void OnDrag(PointerEventData eventData)
    {
        if(!interactable)return;
        // Reads Input.mousePosition rather than eventData and clamps it to the screen; for
        // example, x = -20 becomes 0.
        float limitX = Mathf.Clamp(Input.mousePosition.x, 0, Screen.width);
        float limitY = Mathf.Clamp(Input.mousePosition.y, 0, Screen.height);  
        var inputPos = new Vector3(limitX, limitY, 0);
        if (_moveRect != null)
        {
            // The pivot jumps to the pointer, so the offset from where the element was grabbed is
            // not kept.
            _targetPos = ScreenToWorldPosition(inputPos);
            if (moveZone != null)
            {
                // The zone's corners are taken in world space, and the pivot is clamped between
                // them on x and y.
                Vector3 bottomLeftPos = moveZone.TransformPoint(moveZone.rect.min);
                Vector3 topRightPos = moveZone.TransformPoint(moveZone.rect.max);
                Rect rect = moveZone.rect;
                var halfWidth = _moveRect.rect.width / 2;
                var halfHeight = _moveRect.rect.height / 2;
                _targetPos.x = Mathf.Clamp(_targetPos.x, bottomLeftPos.x, topRightPos.x);
                _targetPos.y = Mathf.Clamp(_targetPos.y, bottomLeftPos.y, topRightPos.y);
            }
            _moveRect.position = _targetPos;
        }
        onDragging?.Invoke();
        // Dragging overrides any glide that was running.
        _lerp = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(!interactable)return;
        _lerp = false;
        onSelected?.Invoke();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(!interactable)return;
        // The release check runs before onUnSelected, so its listeners already see the updated
        // isComplete.
        CheckOnRelease();
        onUnSelected?.Invoke();
    }

    /// <summary>
    /// Indexes outside the array are ignored. The glide goes to the receiver's transform without
    /// checking ids or firing any event.
    /// </summary>
    public void MoveTo(int target)
    {
        if(TargetRects == null || TargetRects.Length == 0 || target >= TargetRects.Length || target < 0)
            return;
        var TargetRect = TargetRects[target];
        _targetPos = TargetRect.transform.position;
        _lerp = true;        
    }

    public void MoveTo(Transform target)
    {
        if(target == null)return;
        _targetPos = target.position;
        _lerp = true;
    }
}
