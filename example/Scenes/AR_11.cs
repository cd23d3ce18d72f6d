/*
 * Builds the Doppler exhibit in code. The canvas holds AR_11_Contro with its popups, buttons,
 * sprites and three question panels, and the 3D display and the two ambulance scenes sit at the
 * scene root. Every reference the controller needs is filled in before SceneKit.End is called on
 * the canvas.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AR_11 Doppler: the intro, the two ambulance scenes (red hongYi, blue lanYi) with their tap
/// point, the question panels pop3/0-2 and the end screen.
/// </summary>
public static class AR_11Scene
{
    public static void Build()
    {
        RectTransform canvas = Host.Canvas("Canvas");
        AR_11_Contro c = SceneKit.Contro<AR_11_Contro>(canvas);
        c.pop1 = SceneKit.Popup(canvas, "pop1");
        c.pop2 = Host.Ui<RectTransform>(canvas, "pop2");
        c.pop3 = (RectTransform)Host.Ui<CanvasGroup>(canvas, "pop3").transform;
        // Each question panel gets one "ok" button, and the panel itself (the button's parent) is
        // switched off, so all three panels start hidden.
        foreach (string question in new[] { "red", "blue", "duopule" })
        {
            Button ok = SceneKit.Button(Host.Ui<RectTransform>(c.pop3, question), "ok");
            ok.transform.parent.gameObject.SetActive(false);
        }
        // pop3 had no children before the loop, so child 2 is the "duopule" panel and its child 0
        // is that panel's "ok" button, which receives the label.
        Transform explanation = c.pop3.GetChild(2);
        Host.Ui<TextMeshProUGUI>(explanation.GetChild(0), "label");
        Host.Ui<RectTransform>(explanation, "more").gameObject.SetActive(false);
        Host.Ui<RectTransform>(explanation, "first");
        c.finger = Host.Ui<RectTransform>(canvas, "finger");
        c.red = SceneKit.Button(canvas, "red");
        c.blue = SceneKit.Button(canvas, "blue");
        c.duopule = SceneKit.Button(canvas, "duopule");
        c.point = SceneKit.Button(canvas, "point").gameObject;
        c.red1 = SceneKit.Sprite("red1");
        c.red2 = SceneKit.Sprite("red2");
        c.blue1 = SceneKit.Sprite("blue1");
        c.blue2 = SceneKit.Sprite("blue2");
        c.btn1 = SceneKit.Sprite("btn1");
        c.btn2 = SceneKit.Sprite("btn2");

        c.display = SceneKit.Node(null, "display").transform;
        SceneKit.Node(c.display, "model");
        SceneKit.Node(c.display, "demo", typeof(Animator)).SetActive(false);
        c.hongYi = SceneKit.Node(null, "hongYi").transform;
        SceneKit.Node(c.hongYi, "wave");
        SceneKit.Node(c.hongYi, "ambulance", typeof(Animator));
        SceneKit.Node(c.hongYi, "listener", typeof(Animator));
        c.lanYi = SceneKit.Node(null, "lanYi").transform;
        SceneKit.Node(c.lanYi, "wave");
        // Unlike hongYi, lanYi has a second wave nested under its ambulance, beside the one
        // directly under lanYi.
        SceneKit.Node(SceneKit.Node(c.lanYi, "ambulance", typeof(Animator)).transform, "wave");
        c.hongYi.gameObject.SetActive(false);
        c.lanYi.gameObject.SetActive(false);
        SceneKit.End(canvas);
    }
}
