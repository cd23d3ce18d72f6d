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
        AR_11_Contro c = I8bKit.Contro<AR_11_Contro>(canvas);
        c.pop1 = I8bKit.Popup(canvas, "pop1");
        c.pop2 = Host.Ui<RectTransform>(canvas, "pop2");
        c.pop3 = (RectTransform)Host.Ui<CanvasGroup>(canvas, "pop3").transform;
        foreach (string question in new[] { "red", "blue", "duopule" })
        {
            Button ok = I8bKit.ImageButton(Host.Ui<RectTransform>(c.pop3, question), "ok");
            ok.transform.parent.gameObject.SetActive(false);
        }
        Transform explanation = c.pop3.GetChild(2);
        Host.Ui<TextMeshProUGUI>(explanation.GetChild(0), "label");
        Host.Ui<RectTransform>(explanation, "more").gameObject.SetActive(false);
        Host.Ui<RectTransform>(explanation, "first");
        c.finger = Host.Ui<RectTransform>(canvas, "finger");
        c.red = I8bKit.ImageButton(canvas, "red");
        c.blue = I8bKit.ImageButton(canvas, "blue");
        c.duopule = I8bKit.ImageButton(canvas, "duopule");
        c.point = I8bKit.ImageButton(canvas, "point").gameObject;
        c.red1 = I8bKit.Sprite("red1");
        c.red2 = I8bKit.Sprite("red2");
        c.blue1 = I8bKit.Sprite("blue1");
        c.blue2 = I8bKit.Sprite("blue2");
        c.btn1 = I8bKit.Sprite("btn1");
        c.btn2 = I8bKit.Sprite("btn2");

        c.display = I8bKit.Node(null, "display").transform;
        I8bKit.Node(c.display, "model");
        I8bKit.Node(c.display, "demo", typeof(Animator)).SetActive(false);
        c.hongYi = I8bKit.Node(null, "hongYi").transform;
        I8bKit.Node(c.hongYi, "wave");
        I8bKit.Node(c.hongYi, "ambulance", typeof(Animator));
        I8bKit.Node(c.hongYi, "listener", typeof(Animator));
        c.lanYi = I8bKit.Node(null, "lanYi").transform;
        I8bKit.Node(c.lanYi, "wave");
        I8bKit.Node(I8bKit.Node(c.lanYi, "ambulance", typeof(Animator)).transform, "wave");
        c.hongYi.gameObject.SetActive(false);
        c.lanYi.gameObject.SetActive(false);
        I8bKit.End(canvas);
    }
}
