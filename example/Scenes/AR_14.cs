using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AR_14 hurricane: the model (collider, RotPlane, Animator with "level") and its six wind
/// effects, the title, the six level buttons, the three texts, next level, the card button and
/// the four science cards (AR_14_Pop2).
/// </summary>
public static class AR_14Scene
{
    public static void Build()
    {
        GameObject model = I8bKit.Node(null, "hurricane", typeof(BoxCollider), typeof(Animator), typeof(RotPlane));
        RectTransform canvas = Host.Canvas("Canvas");
        AR_14_Contro c = I8bKit.Contro<AR_14_Contro>(canvas);
        c.animator = model.GetComponent<Animator>();
        c.wind = I8bKit.Node(model.transform, "wind").transform;
        c.windSound = Host.Ui<AudioPlayer>(c.transform, "windSound");
        c.windSound.audioKey = "风声";
        c.windSound.loop = true;
        c.pop_title = I8bKit.Popup(canvas, "pop_title");
        c.buttons = Host.Ui<RectTransform>(canvas, "buttons");
        c.texts = Host.Ui<RectTransform>(canvas, "texts");
        for (int i = 0; i < 6; i++)
        {
            I8bKit.Node(c.wind, "wind" + i);
            I8bKit.ImageButton(c.buttons, "level" + i);
        }
        foreach (string text in new[] { "speed1", "speed2", "chance" })
        {
            Host.Ui<TextMeshProUGUI>(c.texts, text);
        }
        c.next_level = I8bKit.ImageButton(canvas, "next_level");
        c.btn = I8bKit.ImageButton(canvas, "btn");

        AR_14_Pop2 cards = Host.Ui<Image>(canvas, "pop2").gameObject.AddComponent<AR_14_Pop2>();
        cards.childs = Enumerable.Range(0, 4).Select(i => Host.Ui<Image>(cards.transform, "card" + i).gameObject).ToArray();
        cards.L = I8bKit.ImageButton(cards.transform, "L");
        cards.R = I8bKit.ImageButton(cards.transform, "R");
        cards.exit = I8bKit.ImageButton(cards.transform, "exit");
        I8bKit.End(canvas);
    }
}
