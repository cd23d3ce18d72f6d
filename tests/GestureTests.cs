/*
 * Tests the input components TouchClick, GestureControl, JoystickController and
 * ZENRARO_RotateModel on bare GameObjects made inside EngineLoop.Build. Each test calls their
 * pointer handlers directly or feeds Input.touches and Input axes, and every raised event is
 * recorded as a word in the heard list. Frame replaces the whole touch list and advances one 60 Hz
 * frame, so each call is one frame of finger state. Assertions compare the ordered list, which
 * checks both which events fire and their order.
 */
using System.Collections.Generic;
using Control;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class GestureTests : EngineTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this list starts empty in every test.
    /// </summary>
    private readonly List<string> heard = new List<string>();

    private static Touch Finger(int id, float x, float y, TouchPhase phase)
    {
        return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
    }

    private static void Frame(params Touch[] touches)
    {
        Input.touches.Clear();
        Input.touches.AddRange(touches);
        EngineLoop.Step(1f / 60f);
    }

    private static PointerEventData At(float x, float y)
    {
        return new PointerEventData { position = new Vector2(x, y) };
    }

    /// <summary>
    /// Listeners are added after Build, and one frame is stepped so the component's start-up has
    /// run before the test drives it. Double click and both swipe directions are switched on.
    /// </summary>
    private TouchClick BuildTouchClick(Transform parent)
    {
        TouchClick touch = null;
        EngineLoop.Build(() =>
        {
            touch = new GameObject("Item", typeof(RectTransform)).AddComponent<TouchClick>();
            touch.transform.SetParent(parent);
            touch.supportActionType = TouchClick.TouchActionType.DoubleClick | TouchClick.TouchActionType.SwapLeft | TouchClick.TouchActionType.SwapRight;
        });
        touch.onClick.AddListener(() => heard.Add("click"));
        touch.onDoubleClick.AddListener(() => heard.Add("double"));
        touch.onLongPress.AddListener(() => heard.Add("long"));
        touch.onBeginDrag.AddListener(e => heard.Add("begin"));
        touch.onDrag.AddListener(e => heard.Add("drag"));
        touch.onEndDrag.AddListener(e => heard.Add("end"));
        touch.onSwap.AddListener(d => heard.Add("swap " + d.x.ToString("0.0")));
        touch.onSwapRight.AddListener(() => heard.Add("right"));
        touch.onSwapLeft.AddListener(() => heard.Add("left"));
        EngineLoop.Step(0.02f);
        return touch;
    }

    [Fact]
    public void TouchClickTellsClicksDoubleClicksLongPressesAndSwipes()
    {
        TouchClick touch = BuildTouchClick(null);
        PointerEventData press = At(100, 100);

        // A single press and release produces nothing within 0.2 s, and click arrives by 0.4 s.
        // The click is reported only after a wait, which leaves time for a second press.
        touch.OnPointerDown(press);
        EngineLoop.Run(0.1f);
        touch.OnPointerUp(press);
        EngineLoop.Run(0.1f);
        Assert.Empty(heard);
        EngineLoop.Run(0.2f);
        Assert.Equal(new[] { "click" }, heard);

        // Two presses about 0.1 s apart give one double and no click, and a press held 0.85 s
        // gives long.
        touch.OnPointerDown(press);
        EngineLoop.Run(0.05f);
        touch.OnPointerUp(press);
        EngineLoop.Run(0.05f);
        touch.OnPointerDown(press);
        touch.OnPointerUp(press);
        EngineLoop.Run(0.5f);
        touch.OnPointerDown(press);
        EngineLoop.Run(0.85f);
        touch.OnPointerUp(press);
        Assert.Equal(new[] { "click", "double", "long" }, heard);

        heard.Clear();
        // The injected touch delta (6, 1) is mostly horizontal, so the drag becomes a swipe.
        // Moving right from x 100 to 230 gives swap with x 1.0, then right, all before end.
        Input.touches.Add(new Touch { deltaPosition = new Vector2(6, 1) });
        touch.OnPointerDown(press);
        touch.OnBeginDrag(press);
        touch.OnDrag(At(150, 105));
        EngineLoop.Run(0.1f);
        touch.OnPointerUp(At(230, 110));
        touch.OnEndDrag(At(230, 110));
        EngineLoop.Run(0.5f);
        Assert.Equal(new[] { "begin", "drag", "swap 1.0", "right", "end" }, heard);
    }

    [Fact]
    public void TouchClickTakesMouseDragsAndADragEndsAPendingPress()
    {
        TouchClick touch = BuildTouchClick(null);
        touch.OnPointerDown(At(100, 100));
        // With no touch injected, the begin-drag event's own delta (6, 1) decides the direction,
        // which gives the same swipe as the touch case.
        touch.OnBeginDrag(new PointerEventData { position = new Vector2(100, 100), delta = new Vector2(6, 1) });
        touch.OnDrag(At(150, 105));
        touch.OnPointerUp(At(230, 110));
        touch.OnEndDrag(At(230, 110));
        EngineLoop.Run(0.5f);
        Assert.Equal(new[] { "begin", "drag", "swap 1.0", "right", "end" }, heard);

        heard.Clear();
        // With only LongPress enabled, a press followed by a drag reports just begin, drag and
        // end. There is no swipe, and no long press even after 1 s held.
        touch.supportActionType = TouchClick.TouchActionType.LongPress;
        touch.OnPointerDown(At(100, 100));
        touch.OnBeginDrag(At(100, 100));
        touch.OnDrag(At(120, 100));
        EngineLoop.Run(1f);
        touch.OnPointerUp(At(120, 100));
        touch.OnEndDrag(At(120, 100));
        Assert.Equal(new[] { "begin", "drag", "end" }, heard);
    }

    [Fact]
    public void TouchClickHandsCrossDragsToItsScrollRect()
    {
        RectTransform content = null;
        EngineLoop.Build(() =>
        {
            var view = new GameObject("Scroll", typeof(RectTransform));
            ((RectTransform)view.transform).sizeDelta = new Vector2(100, 100);
            content = new GameObject("Content").AddComponent<RectTransform>();
            content.SetParent(view.transform);
            content.sizeDelta = new Vector2(500, 100);
            ScrollRect scroll = view.AddComponent<ScrollRect>();
            scroll.content = content;
            scroll.vertical = false;
        });
        // The TouchClick sits inside the content of a ScrollRect that scrolls only horizontally.
        TouchClick touch = BuildTouchClick(content);

        // A delta of (-6, 1) runs along the scroll axis, so the drag goes to the ScrollRect. The
        // content moves 50 left and TouchClick raises none of its own events, while a later press
        // still clicks.
        Input.touches.Add(new Touch { deltaPosition = new Vector2(-6, 1) });
        touch.OnBeginDrag(At(0, 0));
        touch.OnDrag(At(-50, 0));
        touch.OnEndDrag(At(-50, 0));
        Assert.Empty(heard);
        Assert.Equal(-50f, content.localPosition.x, 3);
        touch.OnPointerDown(At(0, 0));
        touch.OnPointerUp(At(0, 0));
        EngineLoop.Run(0.5f);
        Assert.Equal(new[] { "click" }, heard);
        heard.Clear();

        // A delta of (1, -6) runs across the scroll axis, so TouchClick keeps the drag. Ending 150
        // to the left reports a left swipe with x -1.0.
        Input.touches[0] = new Touch { deltaPosition = new Vector2(1, -6) };
        touch.OnBeginDrag(At(0, 0));
        touch.OnEndDrag(At(-150, 0));
        Assert.Equal(new[] { "begin", "swap -1.0", "left", "end" }, heard);
    }

    [Fact]
    public void GestureControlTurnsOneFingerIntoDirectionsAndTwoIntoPinches()
    {
        GestureControl gesture = null;
        EngineLoop.Build(() => gesture = new GameObject("Gesture").AddComponent<GestureControl>());
        gesture.LeftMoveEvent.AddListener(() => heard.Add("left"));
        gesture.RightMoveEvent.AddListener(() => heard.Add("right"));
        gesture.UpMoveEvent.AddListener(() => heard.Add("up"));
        gesture.DownMoveEvent.AddListener(() => heard.Add("down"));
        gesture.AmplificationEvent.AddListener(() => heard.Add("wider"));
        gesture.ContractionEvent.AddListener(() => heard.Add("narrower"));

        // For one finger, each Moved frame reports the horizontal then the vertical direction of
        // its change since the last frame. (100,100) to (150,90) gives right then down, the
        // Stationary frame adds nothing, and (150,90) to (140,120) gives left then up.
        Frame(Finger(0, 100, 100, TouchPhase.Began));
        Frame(Finger(0, 150, 90, TouchPhase.Moved));
        Frame(Finger(0, 150, 90, TouchPhase.Stationary));
        Frame(Finger(0, 140, 120, TouchPhase.Moved));
        Assert.Equal(new[] { "right", "down", "left", "up" }, heard);

        heard.Clear();
        // For two fingers, the distance between them decides the event. The first two-finger frame
        // (distance 100) already reports wider, 100 to 80 gives narrower, 80 to 130 gives wider,
        // and an unchanged 130 gives nothing.
        Frame(Finger(0, 0, 0, TouchPhase.Moved), Finger(1, 100, 0, TouchPhase.Stationary));
        Frame(Finger(0, 20, 0, TouchPhase.Moved), Finger(1, 100, 0, TouchPhase.Stationary));
        Frame(Finger(0, 20, 0, TouchPhase.Stationary), Finger(1, 150, 0, TouchPhase.Moved));
        Frame(Finger(0, 20, 0, TouchPhase.Stationary), Finger(1, 150, 0, TouchPhase.Stationary));
        Assert.Equal(new[] { "wider", "narrower", "wider" }, heard);
    }

    /// <summary>
    /// The knob is a child of the pad and starts at the given rest position. Each handler receives
    /// the deflection d as a fraction of the stick radius.
    /// </summary>
    private JoystickController BuildJoystick(Vector3 rest)
    {
        JoystickController stick = null;
        EngineLoop.Build(() =>
        {
            var pad = new GameObject("Pad", typeof(RectTransform));
            RectTransform knob = new GameObject("Knob").AddComponent<RectTransform>();
            knob.SetParent(pad.transform);
            knob.localPosition = rest;
            stick = pad.AddComponent<JoystickController>();
            stick.Joystick = knob;
        });
        stick.LeftMoveEvent = (from, to, d) => heard.Add("left " + d);
        stick.RightMoveEvent = (from, to, d) => heard.Add("right " + d);
        stick.UpMoveEvent = (from, to, d) => heard.Add("up " + d);
        stick.DownMoveEvent = (from, to, d) => heard.Add("down " + d);
        EngineLoop.Step(0.02f);
        return stick;
    }

    [Fact]
    public void JoystickRaisesItsDirectionWithTheDeflectionWhileHeld()
    {
        JoystickController stick = BuildJoystick(Vector3.zero);

        // Dragging puts the knob at the offset from the drag start, clamped to radius 50. An
        // offset of (40, 10) has length 41.23 and is reported as 0.82462114 = 41.23/50 on both
        // frames held. An offset of (100, 0) is clamped to (50, 0) and reported as 1.
        stick.OnBeginDrag(At(500, 300));
        stick.OnDrag(At(540, 310));
        EngineLoop.Run(2f / 60f);
        Assert.Equal(new Vector3(40, 10, 0), stick.Joystick.localPosition);
        stick.OnDrag(At(600, 300));
        EngineLoop.Step(0.02f);
        Assert.Equal(new Vector3(50, 0, 0), stick.Joystick.localPosition);
        // Releasing returns the knob to rest. A Horizontal axis of 1 then moves it only 5 units in
        // one 0.02 s step.
        stick.OnEndDrag(At(600, 300));
        EngineLoop.Run(0.1f);

        Assert.Equal(Vector3.zero, stick.Joystick.localPosition);
        Assert.Equal(new[] { "right 0.82462114", "right 0.82462114", "right 1" }, heard);
        Input.SetAxis("Horizontal", 1f);
        EngineLoop.Step(0.02f);
        Assert.Equal(new Vector3(5, 0, 0), stick.Joystick.localPosition);
    }

    [Fact]
    public void KeysMoveTheStickWithinItsRadiusAroundItsRest()
    {
        // With the knob resting at (0, 100), holding Vertical for 0.15 s moves it to (0, 145) and
        // reports up three times at 0.6, 0.7 and 0.8. Releasing the axis returns the knob to rest
        // in one step.
        JoystickController stick = BuildJoystick(new Vector3(0, 100, 0));

        Input.SetAxis("Vertical", 1f);
        EngineLoop.Run(0.15f);
        Assert.Equal(new Vector3(0, 145, 0), stick.Joystick.localPosition);
        Assert.Equal(new[] { "up 0.6", "up 0.7", "up 0.8" }, heard);
        Input.SetAxis("Vertical", 0f);
        EngineLoop.Step(0.02f);
        Assert.Equal(new Vector3(0, 100, 0), stick.Joystick.localPosition);
    }

    [Fact]
    public void RotateModelTurnsWithOneFingerAndZoomsWithTwoOnlyWhileOpen()
    {
        ZENRARO_RotateModel model = null;
        EngineLoop.Build(() =>
        {
            model = new GameObject("Model").AddComponent<ZENRARO_RotateModel>();
            model._Camera = new GameObject("Camera").AddComponent<Camera>();
            model._Camera.fieldOfView = 40f;
            model.canZoom = true;
        });
        int turned = 0;
        model.rotateEvent.AddListener(() => turned++);
        // Mouse X stays at 1 for the whole test. The empty Frame after OpenRotate or CloseRotate
        // gives the model one frame with no touches. Three one-finger frames turn it to 355
        // degrees about y but raise rotateEvent only once.
        Input.SetAxis("Mouse X", 1f);

        model.OpenRotate();
        Frame();
        for (int i = 0; i < 3; i++)
        {
            Frame(Finger(0, 100 + i * 10, 100, TouchPhase.Moved));
        }
        Assert.Equal(355f, model.transform.localEulerAngles.y, 3);
        Assert.Equal(1, turned);

        // Two moving fingers 100 apart narrow the field of view from 40 to 39.8. After the next
        // two frames it is back at 40 and the model has not turned further.
        Frame(Finger(0, 0, 0, TouchPhase.Moved), Finger(1, 100, 0, TouchPhase.Moved));
        Assert.Equal(39.8f, model._Camera.fieldOfView, 3);
        Frame(Finger(0, 40, 0, TouchPhase.Moved), Finger(1, 100, 0, TouchPhase.Stationary));
        Frame(Finger(0, 40, 0, TouchPhase.Moved));
        Assert.Equal(40f, model._Camera.fieldOfView, 3);
        Assert.Equal(355f, model.transform.localEulerAngles.y, 3);

        // While closed, neither one- nor two-finger frames change the rotation or the field of
        // view. After reopening, one move raises rotateEvent a second time.
        model.CloseRotate();
        Frame();
        Frame(Finger(0, 100, 100, TouchPhase.Moved));
        Frame(Finger(0, 0, 0, TouchPhase.Moved), Finger(1, 200, 0, TouchPhase.Moved));
        Assert.Equal(355f, model.transform.localEulerAngles.y, 3);
        Assert.Equal(40f, model._Camera.fieldOfView, 3);

        model.OpenRotate();
        Frame();
        Frame(Finger(0, 100, 100, TouchPhase.Moved));
        Assert.Equal(2, turned);
    }
}
