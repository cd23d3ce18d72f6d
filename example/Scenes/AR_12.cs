using DragonBones;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AR_12 sound levels: the scenery with cicada, car, man (a DragonBones armature) and his speech
/// bubble, the hotspots cloud, cicada, car, man, the decibel tip, the noise button and its popup.
/// </summary>
public static class AR_12Scene
{
    public static void Build()
    {
        RectTransform canvas = Host.Canvas("Canvas");
        AR_12_Contro c = SceneKit.Contro<AR_12_Contro>(canvas);
        c.scenery = Host.Ui<Image>(canvas, "scenery").gameObject;
        c.chan = Host.Ui<Image>(c.scenery.transform, "chan").gameObject;
        c.car = Host.Ui<Image>(c.scenery.transform, "car").gameObject;
        UnityArmatureComponent man = Host.Ui<UnityArmatureComponent>(c.scenery.transform, "person");
        man.enabled = false;
        c.person = man.gameObject;
        c.chat = Host.Ui<Image>(c.scenery.transform, "chat").gameObject;
        c.particle = Host.Ui<RectTransform>(canvas, "particle").gameObject;
        c.hopPointParent = Host.Ui<RectTransform>(canvas, "hotPoints");
        foreach (string spot in new[] { "cloud", "cicada", "car", "man" })
        {
            SceneKit.Button(c.hopPointParent, spot);
        }
        c.tips = Host.Ui<Image>(canvas, "tips").rectTransform;
        Host.Ui<TextMeshProUGUI>(c.tips, "text");
        c.tip2 = Host.Ui<TextMeshProUGUI>(canvas, "tip2").rectTransform;
        c.zaoYinBtn = SceneKit.Button(canvas, "zaoYinBtn");
        c.pop2 = SceneKit.Popup(canvas, "pop2");
        c.pop2.gameObject.SetActive(false);
        c.popTitle = SceneKit.Popup(canvas, "popTitle");
        SceneKit.End(canvas);
    }
}
