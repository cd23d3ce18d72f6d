/*
 * Checks exhibit 16 by finding objects by name, clicking UI paths and sending pointer events by
 * hand. The first fact closes the intro, opens Look with its hot points and their pages, and turns
 * the view with a one-finger drag. It then switches to Fly and moves the aircraft with the
 * joystick and the Up and Down triggers before Reset and End. The second fact checks that the
 * aircraft tilts each time the stick or Up is pushed again, so it must level while they are
 * released.
 */
using Luminosity.IO.Examples;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZENRARO;
using static Visitor;

public class AR_16Tests : EngineTest
{
    private static PointerEventData At(Transform rect, float x, float y)
    {
        // Pointer event at an offset of (x, y) from the rect's position; the tests use 50 to push
        // the stick up or right and 0, 0 to centre it.
        return new PointerEventData { position = (Vector2)rect.position + new Vector2(x, y) };
    }

    [Fact]
    public void LookOpensHotPointsAndTheirPagesThenTheJoystickAndButtonsFlyTheAircraftToTheEnd()
    {
        App.Open(16);
        Transform air = GameObject.Find("Air").transform, view = GameObject.Find("360").transform;
        var rotate = air.GetComponent<ZENRARO_RotateModel>();
        Assert.True(Shown("Pop/Panel/Pop0") && Shown("Buttons/Look") && !Shown("Buttons/Fly"));
        Assert.False(rotate.enabled);

        // Until Pop0 is closed the rotate script is off; 0.8 s after the close it is on and Guide0
        // is at full scale.
        Click("Pop/Panel/Pop0/Close");
        EngineLoop.Run(0.8f);
        Assert.False(Shown("Pop/Panel/Pop0"));
        Assert.True(rotate.enabled);
        Assert.Equal(Vector3.one, Ui.Find("Pop1/Guide0").localScale);

        Click("Buttons/Look");
        EngineLoop.Run(0.5f);
        Assert.True(Shown("HotPoints/HotPoint") && Shown("Buttons/Fly") && !Shown("Buttons/Look"));
        Assert.Equal(Vector3.one, Ui.Find("Pop1/Guide1").localScale);
        // A one-finger drag turns the aircraft and the 360 view; the hot points stay on the aircraft.
        Quaternion turnedFrom = view.rotation;
        // Mouse X at 1 with one moved touch for 0.5 s is the drag; clearing the touches and
        // stepping once ends it.
        Input.SetAxis("Mouse X", 1);
        Input.touches.Add(new Touch { phase = TouchPhase.Moved });
        EngineLoop.Run(0.5f);
        Input.touches.Clear();
        EngineLoop.Step(0.02f);
        Assert.NotEqual(turnedFrom, view.rotation);
        // Precision 1 compares after rounding to one decimal, so any turn of more than about 0.05
        // degrees away from 270 passes.
        Assert.NotEqual(270f, air.eulerAngles.y, 1);
        Near(Camera.main.WorldToScreenPoint(air.Find("Hot1").position), Ui.Find("HotPoints/HotPoint/1").position);

        Click("HotPoints/HotPoint/0");
        EngineLoop.Run(0.5f);
        Assert.True(Shown("Pop/Panel/Pop1/Continue") && !Shown("Pop/Panel/Pop1/Exit"));
        // Opening a hot point page hides Guide1 by scaling it to zero.
        Assert.Equal(Vector3.zero, Ui.Find("Pop1/Guide1").localScale);
        Click("Pop/Panel/Pop1/Continue");
        EngineLoop.Run(0.5f);
        // Continue moves the page content to x = -825, turns Dot1 green and swaps Continue for
        // Exit.
        Assert.Equal(-825f, Get<RectTransform>("Pop/Panel/Pop1/Scroll/Viewport/Content").anchoredPosition.x, 1);
        Assert.Equal(Color.green, Get<Image>("Pop/Panel/Pop1/Dot1").color);
        Assert.True(Shown("Pop/Panel/Pop1/Exit") && !Shown("Pop/Panel/Pop1/Continue"));
        Click("Pop/Panel/Pop1/Exit");
        EngineLoop.Run(0.5f);
        Assert.False(Shown("Pop/Panel/Pop1"));
        // Opened again, the page starts over.
        Click("HotPoints/HotPoint/0");
        EngineLoop.Run(0.5f);
        Assert.Equal(0f, Get<RectTransform>("Pop/Panel/Pop1/Scroll/Viewport/Content").anchoredPosition.x, 1);
        Assert.Equal(Color.green, Get<Image>("Pop/Panel/Pop1/Dot2").color);
        Click("Pop/Panel/Pop1/Continue");
        Click("Pop/Panel/Pop1/Exit");
        EngineLoop.Run(0.5f);
        Click("HotPoints/HotPoint/1");
        EngineLoop.Run(0.5f);
        Assert.True(Shown("Pop/Panel/Pop3"));
        Click("Pop/Panel/Pop3/Close");
        EngineLoop.Run(0.5f);

        Click("Buttons/Fly");
        EngineLoop.Step(0.02f);
        Assert.True(Shown("Controller"));
        // Within one step, Fly hides the hot points, the Fly button, the 360 view and the rotate
        // script, and puts the aircraft at (-0.15, -2, 20).
        Assert.False(Shown("HotPoints/HotPoint") || Shown("Buttons/Fly") || view.gameObject.activeSelf || rotate.enabled);
        Near(new Vector3(-0.15f, -2f, 20f), air.position);

        var stick = Get<IPointerDownHandler>("Controller/Joystick");
        stick.OnPointerDown(At(Ui.Find("Controller/Joystick"), 0, 50));
        EngineLoop.Run(1f);
        // With the stick held up for 1 s the aircraft moves about 10 units forward in z, from 20
        // to 29.8..30.2, and keeps its yaw of 270.
        Assert.InRange(air.position.z, 29.8f, 30.2f);
        Assert.Equal(270f, air.eulerAngles.y, 1);
        stick.OnPointerDown(At(Ui.Find("Controller/Joystick"), 50, 0));
        EngineLoop.Run(0.5f);
        ((IPointerUpHandler)stick).OnPointerUp(At(Ui.Find("Controller/Joystick"), 50, 0));
        // Holding the stick right for 0.5 s turns the yaw from 270 past 300.
        Assert.True(air.eulerAngles.y > 300f, "turned right: " + air.eulerAngles);

        var up = Get<EventTrigger>("Controller/Up");
        var down = Get<EventTrigger>("Controller/Down");
        float height = air.position.y;
        // With Up and Down both held for 1 s the aircraft still rises by 2.8 to 3.05; Down alone
        // for 0.5 s later lowers it by 1.4 to 1.55.
        up.OnPointerDown(new PointerEventData());
        down.OnPointerDown(new PointerEventData());
        EngineLoop.Run(1f);
        Assert.InRange(air.position.y, height + 2.8f, height + 3.05f);
        down.OnPointerUp(new PointerEventData());
        up.OnPointerUp(new PointerEventData());
        EngineLoop.Run(0.5f);
        height = air.position.y;
        down.OnPointerDown(new PointerEventData());
        EngineLoop.Run(0.5f);
        down.OnPointerUp(new PointerEventData());
        Assert.InRange(air.position.y, height - 1.55f, height - 1.4f);

        // Reset restores the Fly start position and yaw 270 at once, with no engine step.
        Click("Controller/Reset");
        Near(new Vector3(-0.15f, -2f, 20f), air.position);
        Assert.Equal(270f, air.eulerAngles.y, 1);
        Click("Controller/End");
        EngineLoop.Run(0.5f);
        Assert.Equal(Vector3.one, Object.FindObjectOfType<Game_End>().transform.localScale);
    }

    [Fact]
    public void TheAircraftLevelsWhenTheStickIsCentredOrUpIsLetGoSoItBanksAgain()
    {
        App.Open(16);
        Click("Pop/Panel/Pop0/Close");
        EngineLoop.Run(0.8f);
        Click("Buttons/Look");
        EngineLoop.Run(0.5f);
        Click("Buttons/Fly");
        Transform air = GameObject.Find("Air").transform;
        var stick = Get<VirtualJoystick>("Controller/Joystick");
        var up = Get<EventTrigger>("Controller/Up");
        // Pushing the stick right tilts local x to 340..350, that is 10 to 20 degrees below zero;
        // the second pass holds only if the stick's 1.5 s centred leveled the aircraft.
        for (int time = 0; time < 2; time++)
        {
            stick.OnPointerDown(At(stick.transform, 50, 0));
            EngineLoop.Run(0.3f);
            Assert.InRange(air.localEulerAngles.x, 340f, 350f);
            stick.OnPointerUp(At(stick.transform, 0, 0));
            EngineLoop.Run(1.5f);
        }
        // Likewise, holding Up tilts local z to 5..15 each time, so letting go must level it
        // within 1.5 s.
        for (int time = 0; time < 2; time++)
        {
            up.OnPointerDown(new PointerEventData());
            EngineLoop.Run(0.3f);
            Assert.InRange(air.localEulerAngles.z, 5f, 15f);
            up.OnPointerUp(new PointerEventData());
            EngineLoop.Run(1.5f);
        }
    }
}
