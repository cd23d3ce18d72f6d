using Luminosity.IO.Examples;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Issue9Kit;

/// <summary>
/// AR_16 aircraft: the model with its three hot point anchors, the 360 view, the intro and info
/// pops, the guidance panels, the Look/Fly buttons, the hot point buttons and the flight controls.
/// </summary>
public static class AR_16Scene
{
    public static void Build()
    {
        Transform air = Thing(null, "Air", new Vector3(-0.15f, -2f, 20f));
        air.localEulerAngles = new Vector3(0, -90, 0);
        air.gameObject.AddComponent<ZENRARO_RotateModel>();
        Transform[] anchors = { Thing(air, "Hot0", Vector3.up), Thing(air, "Hot1", new Vector3(-1, 0, 0)), Thing(air, "Hot2", Vector3.right) };
        AR_16_RotateModel view = Thing(null, "360", new Vector3(0, 0, 20)).gameObject.AddComponent<AR_16_RotateModel>();
        view._Camera = Cam();

        RectTransform canvas = Host.Canvas("Canvas");
        AR_16_Pop pop = Host.Ui<Image>(canvas, "Pop").gameObject.AddComponent<AR_16_Pop>();
        RectTransform panel = Rect(pop.transform, "Panel");
        pop.ap1 = Audio(pop.transform, "ap1");
        pop.pops = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            RectTransform page = Rect(panel, "Pop" + i);
            pop.pops[i] = page.gameObject;
            page.gameObject.SetActive(false);
            if (i == 0 || i == 3)
            {
                Pad(page, 2);
                Host.Ui<Button>(page, "Close");
                continue;
            }
            // Two pages side by side in a viewport one page wide; continue slides to the second.
            Pad(page, 3);
            ScrollRect scroll = Host.Ui<ScrollRect>(page, "Scroll");
            scroll.viewport = Rect(scroll.transform, "Viewport");
            scroll.content = Rect(scroll.viewport, "Content");
            scroll.content.anchorMin = scroll.content.anchorMax = scroll.content.pivot = new Vector2(0, 0.5f);
            float width = i == 1 ? 825 : 800;
            scroll.viewport.sizeDelta = new Vector2(width, 500);
            scroll.content.sizeDelta = new Vector2(2 * width, 500);
            Host.Ui<Button>(page, "Continue");
            Host.Ui<Button>(page, "Exit");
            Host.Ui<Image>(page, "Dot1");
            Host.Ui<Image>(page, "Dot2");
        }

        AR_16_Pop1 guide = Host.Ui<AR_16_Pop1>(canvas, "Pop1");
        guide.pops = new Transform[] { Rect(guide.transform, "Guide0"), Rect(guide.transform, "Guide1") };

        AR_16_Buttons buttons = Host.Ui<AR_16_Buttons>(canvas, "Buttons");
        Host.Ui<Button>(buttons.transform, "Look");
        Host.Ui<Button>(buttons.transform, "Fly");
        Set(buttons, "_360", view.gameObject);

        AR_16_HotPoint hot = Host.Ui<AR_16_HotPoint>(Rect(canvas, "HotPoints"), "HotPoint");
        hot.hotPoints = anchors;
        for (int i = 0; i < anchors.Length; i++)
        {
            Host.Ui<Button>(hot.transform, i.ToString());
        }

        AR_16_Controller fly = Host.Ui<AR_16_Controller>(canvas, "Controller");
        Set(buttons, "controller", fly.gameObject);
        fly.ap1 = Audio(fly.transform, "ap1");
        fly.airModel = air;
        fly.joystick = Host.Ui<VirtualJoystick>(fly.transform, "Joystick");
        fly.resetBtn = Host.Ui<Button>(fly.transform, "Reset");
        fly.endBtn = Host.Ui<Button>(fly.transform, "End");
        foreach (string name in new[] { "Up", "Down" })
        {
            EventTrigger hold = Host.Ui<Button>(fly.transform, name).gameObject.AddComponent<EventTrigger>();
            var down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
            down.callback.AddListener(e => fly.PointerDown(name));
            var up = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
            up.callback.AddListener(e => fly.PointerUp(name));
            hold.triggers.Add(down);
            hold.triggers.Add(up);
        }
        End(canvas);
    }
}
