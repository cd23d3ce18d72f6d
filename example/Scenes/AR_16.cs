/*
 * Builds the aircraft exhibit. The model with three hot point anchors and the 360 view sit in
 * world space. The canvas holds the info pop with four pages, the two guide panels, the Look and
 * Fly buttons, one hot point button per anchor, and the flight controller with its joystick and
 * hold buttons, each linked to what it drives here.
 */
using Luminosity.IO.Examples;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// AR_16 aircraft: the model with its three hot point anchors, the 360 view, the intro and info
/// pops, the guidance panels, the Look/Fly buttons, the hot point buttons and the flight controls.
/// </summary>
public static class AR_16Scene
{
    public static void Build()
    {
        Transform air = Node(null, "Air", new Vector3(-0.15f, -2f, 20f));
        air.localEulerAngles = new Vector3(0, -90, 0);
        air.gameObject.AddComponent<ZENRARO_RotateModel>();
        // The anchor offsets are in Air's local space: one up, one to the left and one to the
        // right of the model's origin.
        Transform[] anchors = { Node(air, "Hot0", Vector3.up), Node(air, "Hot1", new Vector3(-1, 0, 0)), Node(air, "Hot2", Vector3.right) };
        AR_16_RotateModel view = Node(null, "360", new Vector3(0, 0, 20)).gameObject.AddComponent<AR_16_RotateModel>();
        view._Camera = MainCamera();

        RectTransform canvas = Host.Canvas("Canvas");
        AR_16_Pop pop = Host.Ui<Image>(canvas, "Pop").gameObject.AddComponent<AR_16_Pop>();
        RectTransform panel = Host.Ui<RectTransform>(pop.transform, "Panel");
        pop.ap1 = Player(pop.transform, "ap1");
        pop.pops = new GameObject[4];
        // All four pages start hidden. Pages 0 and 3 are single pages with a Close button and skip
        // the rest of the loop; pages 1 and 2 get the scrolling layout below.
        for (int i = 0; i < 4; i++)
        {
            RectTransform page = Host.Ui<RectTransform>(panel, "Pop" + i);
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
            scroll.viewport = Host.Ui<RectTransform>(scroll.transform, "Viewport");
            scroll.content = Host.Ui<RectTransform>(scroll.viewport, "Content");
            // The left-middle anchor and pivot pin the content's left edge to the viewport's left
            // edge. Page 1's viewport is 825 wide and its content 1650; page 2's are 800 and 1600.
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
        guide.pops = new Transform[] { Host.Ui<RectTransform>(guide.transform, "Guide0"), Host.Ui<RectTransform>(guide.transform, "Guide1") };

        AR_16_Buttons buttons = Host.Ui<AR_16_Buttons>(canvas, "Buttons");
        Host.Ui<Button>(buttons.transform, "Look");
        Host.Ui<Button>(buttons.transform, "Fly");
        Set(buttons, "_360", view.gameObject);

        AR_16_HotPoint hot = Host.Ui<AR_16_HotPoint>(Host.Ui<RectTransform>(canvas, "HotPoints"), "HotPoint");
        hot.hotPoints = anchors;
        // The buttons are named "0", "1" and "2" by index, one per anchor, so the button count
        // follows anchors.Length.
        for (int i = 0; i < anchors.Length; i++)
        {
            Host.Ui<Button>(hot.transform, i.ToString());
        }

        AR_16_Controller fly = Host.Ui<AR_16_Controller>(canvas, "Controller");
        Set(buttons, "controller", fly.gameObject);
        fly.ap1 = Player(fly.transform, "ap1");
        fly.airModel = air;
        fly.joystick = Host.Ui<VirtualJoystick>(fly.transform, "Joystick");
        fly.resetBtn = Host.Ui<Button>(fly.transform, "Reset");
        fly.endBtn = Host.Ui<Button>(fly.transform, "End");
        // Each Up/Down button reports both press and release with its own name. The foreach
        // variable is fresh on each pass, so the two pairs of lambdas keep "Up" and "Down" apart.
        foreach (string name in new[] { "Up", "Down" })
        {
            GameObject hold = Host.Ui<Button>(fly.transform, name).gameObject;
            On(hold, EventTriggerType.PointerDown, () => fly.PointerDown(name));
            On(hold, EventTriggerType.PointerUp, () => fly.PointerUp(name));
        }
        End(canvas);
    }
}
