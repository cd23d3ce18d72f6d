/*
 * Virtual joystick that reads pointer drags and the Horizontal and Vertical input axes. It moves
 * the Joystick knob within a circle of the given radius around its start position and reports
 * direction events with a strength from 0 to 1. Both input paths go through _OnDrag, which
 * accumulates movement on a hidden AuxiliaryObject and keeps the knob inside the circle. Ending a
 * drag or releasing the axes resets the knob, the helper and the last pointer to rest. Each frame,
 * JudgeDirection turns the knob offset into the four events.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;


public class JoystickController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Knob travel limit in the local units of Joystick's parent; it is also the divisor for the
    /// strength value.
    /// </summary>
    public float radius = 50f;

    [Header("向左位移")]
    public UnityAction<Vector3,Vector3, float> LeftMoveEvent;
    [Header("向右位移")]
    public UnityAction<Vector3,Vector3, float> RightMoveEvent;
    [Header("向上位移")]
    public UnityAction<Vector3,Vector3, float> UpMoveEvent;
    [Header("向下位移")]
    public UnityAction<Vector3,Vector3, float> DownMoveEvent;

    public RectTransform Joystick;
    private Vector3 OldJoystickPos;
    /// <summary>
    /// Unclamped sum of the movement, created in Start as a sibling of the knob. This lets the knob
    /// stay on the rim while the pointer keeps going.
    /// </summary>
    private Transform AuxiliaryObject;
    private bool IsAxis = false;

    Vector2 OldMousePosition;
    float potencyDimension;


    public void Start()
    {
        OldJoystickPos = Joystick.localPosition;

        AuxiliaryObject = new GameObject("AuxiliaryObject").transform;
        AuxiliaryObject.parent = Joystick.parent;
        AuxiliaryObject.localPosition = OldJoystickPos;

        OldMousePosition = AuxiliaryObject.localPosition;
    }
    public void Update()
    {
        // Direction is judged from last frame's knob position, before this frame's input is
        // applied.
        JudgeDirection(OldJoystickPos, Joystick.localPosition);
        float x = Input.GetAxis("Horizontal");
        float y = Input.GetAxis("Vertical");
        // Axis input steps the helper 5 units per unit of axis value, clamped to a square of side
        // 2·radius, and passes that as the pointer position. Because OldMousePosition tracks the
        // helper, each step adds exactly that offset.
        if (x != 0 || y != 0)
        {
            IsAxis = true;
            _OnDrag(
              new Vector2(
                  Mathf.Clamp(AuxiliaryObject.localPosition.x + x * 5,
                  OldJoystickPos.x - radius,
                  OldJoystickPos.x +radius),
                  Mathf.Clamp(AuxiliaryObject.localPosition.y + y * 5,
                  OldJoystickPos.y - radius,
                  OldJoystickPos.y + radius))
                  );
        }
        else
        {
            // IsAxis makes an axis release snap the knob home once, without disturbing a pointer
            // drag while no axis is pressed.
            if (IsAxis)
            {
                IsAxis = false;
                Joystick.localPosition = OldJoystickPos;
                OldMousePosition = OldJoystickPos;
                AuxiliaryObject.localPosition = OldMousePosition;
            }

        }



    }
    public void OnBeginDrag(PointerEventData eventData)
    {

        // Stores a screen position; pixel deltas are then added directly to local positions.
        OldMousePosition = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        _OnDrag(eventData.position);
    }

    public void _OnDrag(Vector2 pointerPosition)
    {
        // 位移向量
        Vector2 difference = AuxiliaryObject.localPosition + (Vector3)(pointerPosition - OldMousePosition);
        // 限定圆形范围
        if (Vector3.Distance(difference, OldJoystickPos) < radius)
            Joystick.localPosition = difference;
        else
        {
            // Outside the circle the knob is pinned to the rim along the offset's direction,
            // measured from the rest position.
            Joystick.localPosition = OldJoystickPos + ((Vector3)difference - OldJoystickPos).normalized * radius;
           
        }
        //根据鼠标位置实时调配摇杆位置
        AuxiliaryObject.localPosition = difference;
        OldMousePosition = pointerPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        //拖动结束摇杆回原点
        Joystick.localPosition = OldJoystickPos;
        AuxiliaryObject.localPosition = OldJoystickPos;
        OldMousePosition = OldJoystickPos;
    }

    void JudgeDirection(Vector3 pos1,Vector3 pos2)
    {
        // Strength is the knob distance over radius, at most 1 since the knob stays in the circle.
        // Each axis fires at most one event, and a diagonal fires one of each. With radius 50, a
        // knob at (-40, 10) from rest fires only Left, with strength √1700/50 ≈ 0.82.
        potencyDimension = Vector3.Distance(pos1, pos2) / radius;
        if (pos1.x - pos2.x > 25)
        {
            LeftMoveEvent?.Invoke(pos1,pos2, potencyDimension);
        }
        else if(pos1.x - pos2.x < -25)
        {
            RightMoveEvent?.Invoke(pos1, pos2, potencyDimension);
        }
        if (pos1.y - pos2.y > 25)
        {
            DownMoveEvent?.Invoke(pos1,pos2, potencyDimension);
        }
        else if (pos1.y - pos2.y < -25)
        {
            UpMoveEvent?.Invoke(pos1, pos2, potencyDimension);
        }

    }
}
