using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AR_14 hurricane: the camera, the model (collider, RotPlane, Animator with "level") and its six wind
/// effects, the title, the six level buttons, the three texts, next level, the card button and
/// the four science cards (AR_14_Pop2).
/// </summary>
public static class AR_14Scene
{
    public static void Build()
    {
        SceneKit.MainCamera(new Vector3(0, 0, -5));
        GameObject model = SceneKit.Node(null, "hurricane", typeof(BoxCollider), typeof(Animator), typeof(RotPlane));
        RectTransform canvas = Host.Canvas("Canvas");
        AR_14_Contro c = SceneKit.Contro<AR_14_Contro>(canvas);
        c.animator = model.GetComponent<Animator>();
        c.wind = SceneKit.Node(model.transform, "wind").transform;
        c.windSound = SceneKit.Player(c.transform, "windSound", "风声", loop: true);
        c.pop_title = SceneKit.Popup(canvas, "pop_title");
        c.buttons = Host.Ui<RectTransform>(canvas, "buttons");
        c.texts = Host.Ui<RectTransform>(canvas, "texts");
        for (int i = 0; i < 6; i++)
        {
            SceneKit.Node(c.wind, "wind" + i);
            SceneKit.Button(c.buttons, "level" + i);
        }
        foreach (string text in new[] { "speed1", "speed2", "chance" })
        {
            Host.Ui<TextMeshProUGUI>(c.texts, text);
        }
        c.next_level = SceneKit.Button(canvas, "next_level");
        c.btn = SceneKit.Button(canvas, "btn");

        AR_14_Pop2 cards = Host.Ui<Image>(canvas, "pop2").gameObject.AddComponent<AR_14_Pop2>();
        cards.childs = Enumerable.Range(0, 4).Select(i => Host.Ui<Image>(cards.transform, "card" + i).gameObject).ToArray();
        cards.L = SceneKit.Button(cards.transform, "L");
        cards.R = SceneKit.Button(cards.transform, "R");
        cards.exit = SceneKit.Button(cards.transform, "exit");
        SceneKit.End(canvas);
    }
}
