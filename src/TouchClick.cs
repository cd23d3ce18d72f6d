/*
 * Turns pointer events on a UI element into click, double click, long press, drag and swipe
 * events. Drags that run along a parent ScrollRect's scrolling axis are passed on to that
 * ScrollRect. A state number in _state links the pointer handlers to Update: pointer down and up
 * move it between idle, first press and second press, and Update times the press to fire a delayed
 * click or a long press. Drag begin and end open and close a timed swipe. onPressDown and
 * onPressUp fire on every press and release, whatever the state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

public class TouchClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
{
    private ScrollRect _parentScrollRect;
    public float doubleClickInterval = 0.3f;
    public float longPressInterval = 0.8f;
    public float swapInterval = 0.3f;
    public float swapThreshold = 100f;

    [SerializeField]
    public TouchClickEvent onClick = new TouchClickEvent();
    [SerializeField]
    public TouchClickEvent onDoubleClick = new TouchClickEvent();
    [SerializeField]
    public TouchClickEvent onLongPress = new TouchClickEvent();
    [SerializeField]
    public TouchClickEvent<PointerEventData> onDrag = new TouchClickEvent<PointerEventData>();
    [SerializeField]
    public TouchClickEvent<PointerEventData> onBeginDrag = new TouchClickEvent<PointerEventData>();
    [SerializeField]
    public TouchClickEvent<PointerEventData> onEndDrag = new TouchClickEvent<PointerEventData>();
    [SerializeField]
    public SwapEvent onSwap = new SwapEvent();
    [SerializeField]
    public SwapDirectEvent onSwapLeft = new SwapDirectEvent();
    [SerializeField]
    public SwapDirectEvent onSwapRight = new SwapDirectEvent();
    [SerializeField]
    public SwapDirectEvent onSwapUp = new SwapDirectEvent();
    [SerializeField]
    public SwapDirectEvent onSwapDown = new SwapDirectEvent();
    [SerializeField]
    public TouchClickEvent onPressDown = new TouchClickEvent();
    [SerializeField]
    public TouchClickEvent onPressUp = new TouchClickEvent();

    /// <summary>
    /// Bits are combined in supportActionType. The shown handlers check only DoubleClick and the
    /// four swipe bits.
    /// </summary>
    [Flags]
    public enum TouchActionType
    {
        Click = 1 << 0,
        DoubleClick = 1 << 1,
        LongPress = 1 << 2,
        SwapLeft = 1 << 3,
        SwapRight = 1 << 4,
        SwapUp = 1 << 5,
        SwapDown = 1 << 6
    };

    public TouchActionType supportActionType;

    private Vector2 _swapPoisition;

    private float _clickTime = 0;
    private float _lastClickTime;
    private float _swapTime = 0;
    /// <summary>
    /// _state is 0 when idle, 1 after a first press, 2 after a second press and 3 while a swipe is
    /// tracked. _clickTime counts from the first press and is not reset by the second press.
    /// </summary>
    private int _state = 0;

    void Awake()
    {
        // GetComponentsInParent also searches this object. The first match becomes the target for
        // forwarded drags.
        ScrollRect[] scrollRect = transform.GetComponentsInParent<ScrollRect>();
        if (scrollRect != null && scrollRect.Length > 0)
        {
            _parentScrollRect = scrollRect[0];
        }
    }

    /// <summary>
    /// True only when every bit of actionType is set, so a combined argument needs all of its
    /// flags. An argument of 0 is always true.
    /// </summary>
    public bool IsSupport(TouchActionType actionType)
    {
        return (supportActionType & actionType) == actionType;
    }

    void Update()
    {
        if (_state == 1 || _state == 2)
        {
            _clickTime += Time.deltaTime;
        }
        else if (_state == 3)
        {
            _swapTime += Time.deltaTime;
        }

        // A quick release (isPreClick) becomes a click only after the double click window passes
        // with no second press. Example with 0.3 s: release at 0.1 s and no second press, so the
        // click fires on the first frame past 0.3 s.
        if (isPreClick && _clickTime > doubleClickInterval && _state == 1)
        {
            _state = 0;
            onClick.Invoke();
            return;
        }

        // With the default values this is reached only while the first press is still held, since
        // a quick release has already become a click at 0.3 s. Going back to state 0 means the
        // later release fires nothing.
        if (_clickTime >= longPressInterval && _state == 1)
        {
            _state = 0;
            onLongPress.Invoke();
        }
    }
    bool isPreClick;

    /// <summary>
    /// Decides on release what the press was. A first release at or after the window is a click. A
    /// second release inside the window is a double click; for example, a second press at 0.2 s
    /// released at 0.25 s. A quick first release waits for Update. A second release after the
    /// window is dropped silently.
    /// </summary>
    void CheckTouch()
    {
        if (_clickTime >= doubleClickInterval && _state == 1)
        {
            isPreClick = false;
            _state = 0;
            onClick.Invoke();
            return;
        }

        if (_clickTime < doubleClickInterval && _state == 2)
        {
            _state = 0;
            onDoubleClick.Invoke();
            isPreClick = false;
            return;
        }

        if (_clickTime < doubleClickInterval && _state == 1)
        {
            isPreClick = true;
            return;
        }

        if (_clickTime > doubleClickInterval && _state == 2)
        {
            _clickTime = 0f;
            _state = 0;
        }
    }

    #region 点击 双击 长按 按下抬起
    public void OnPointerDown(PointerEventData eventData)
    {
        if (_state == 0)
        {
            isPreClick = false;
            _clickTime = 0f;
            _state = 1;
        }
        else if (_state == 1 && IsSupport(TouchActionType.DoubleClick))
        {
            _state = 2;
        }
        onPressDown?.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        CheckTouch();
        onPressUp?.Invoke();
    }
    #endregion

    #region 拖动 swip滑动
    /// <summary>
    /// True sends drags to this component's own events, and false forwards them to the parent
    /// ScrollRect. It keeps its last value whenever OnBeginDrag does not recompute it.
    /// </summary>
    bool _isDragItem = true;

    public void OnDrag(PointerEventData eventData)
    {
        if (_isDragItem)
        {
            onDrag.Invoke(eventData);
        }
        else
        {
            if (_parentScrollRect != null)
            {
                _parentScrollRect.OnDrag(eventData);
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!IsSupport(TouchActionType.SwapDown) && !IsSupport(TouchActionType.SwapLeft) && !IsSupport(TouchActionType.SwapRight) && !IsSupport(TouchActionType.SwapUp))
        {
            // With no swipe to track, the drag still ends any pending click or long press.
            _state = 0;
            onBeginDrag.Invoke(eventData);
            return;
        }

        Vector2 delta = Vector2.zero;
        // Reads the first touch, or the pointer's own move when the mouse drags.
        delta = Input.touchCount > 0 ? Input.GetTouch(0).deltaPosition : eventData.delta;
        if (_parentScrollRect != null)
        {
            if (_parentScrollRect.horizontal)
            {
                // Under a horizontal ScrollRect the item keeps mostly vertical drags; a vertical
                // one is the reverse. Example: delta (12, 3) under a horizontal list goes to the
                // ScrollRect.
                _isDragItem = Mathf.Abs(delta.x) < Mathf.Abs(delta.y);
            }
            else
            {
                _isDragItem = Mathf.Abs(delta.x) > Mathf.Abs(delta.y);
            }
        }
        // The start point and the timer that OnEndDrag uses to judge the swipe.
        _swapPoisition = eventData.position;
        _state = 3;
        _swapTime = 0f;
        if (_isDragItem)
        {
            onBeginDrag.Invoke(eventData);
        }
        else
        {
            if (_parentScrollRect != null)
            {
                _parentScrollRect.OnBeginDrag(eventData);
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (_state == 3)
        {
            Vector2 diff = eventData.position - _swapPoisition;
            // A swipe must be quick and long enough. Example: diff (150, 40) after 0.2 s has
            // length about 155, which passes 0.3 s and 100, so onSwap gets about (0.97, 0.26) and
            // onSwapRight fires.
            if (_swapTime < swapInterval && diff.magnitude >= swapThreshold)
            {
                _swapTime = 0f;
                _state = 0;
                onSwap?.Invoke(diff.normalized);
                // Only the dominant axis fires a direction event, whatever the single swipe flags
                // say. An exact diagonal fires onSwap but none of the four.
                if (diff.x > 0 && Mathf.Abs(diff.y) < Mathf.Abs(diff.x))
                {
                    onSwapRight?.Invoke();
                }
                if (diff.x < 0 && Mathf.Abs(diff.y) < Mathf.Abs(diff.x))
                {
                    onSwapLeft?.Invoke();
                }
                if (diff.y < 0 && Mathf.Abs(diff.x) < Mathf.Abs(diff.y))
                {
                    onSwapDown?.Invoke();
                }
                if (diff.y > 0 && Mathf.Abs(diff.x) < Mathf.Abs(diff.y))
                {
                    onSwapUp?.Invoke();
                }
            }
        }

        if (_isDragItem)
        {
            onEndDrag.Invoke(eventData);
        }
        else
        {
            if (_parentScrollRect != null)
            {
                _parentScrollRect.OnEndDrag(eventData);
            }
        }
        // Idle again after every drag, so a click pending before the drag never fires.
        _state = 0;
    }
    #endregion

    /// <summary>
    /// These serializable subclasses give each event field a concrete type for its listeners.
    /// </summary>
    [Serializable]
    public class TouchClickEvent : UnityEvent
    {
    }

    [Serializable]
    public class TouchClickEvent<T> : UnityEvent<T>
    {

    }

    [Serializable]
    public class SwapEvent : UnityEvent<Vector2>
    {
    }

    [Serializable]
    public class SwapDirectEvent : UnityEvent
    {
    }
    int _clickCount;
    public void OnPointerClick(PointerEventData eventData)
    {
        _clickCount++;
    }
}
