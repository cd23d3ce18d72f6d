using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

/// <summary>
/// Parts the scenes Game_20, Game_23, Game_27 and Game_33 share.
/// </summary>
public static class Issue11aKit
{
    /// <summary>
    /// The end screen every game opens: two players, home and again buttons, a backdrop image.
    /// </summary>
    public static Game_End End(Transform parent)
    {
        Game_End end = Host.Ui<Game_End>(parent, "Game_End");
        end.gameObject.AddComponent<Image>();
        end.ap1 = Player(end.transform, "ap1", null);
        end.ap2 = Player(end.transform, "ap2", null);
        end.backMainPage = Host.Ui<Button>(end.transform, "backMainPage");
        end.againBtn = Host.Ui<Button>(end.transform, "againBtn");
        return end;
    }

    public static AudioPlayer Player(Transform parent, string name, string key, TrackType track = TrackType.Sound)
    {
        AudioPlayer player = Host.Ui<AudioPlayer>(parent, name);
        player.audioKey = key;
        player.trackType = track;
        return player;
    }

    /// <summary>
    /// A blank sprite of the given name.
    /// </summary>
    public static Sprite Sprite(string name)
    {
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), Vector2.one / 2);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// A child object of the given name, active or not.
    /// </summary>
    public static GameObject Child(Transform parent, string name, bool active = true)
    {
        GameObject go = Host.Ui<RectTransform>(parent, name).gameObject;
        go.SetActive(active);
        return go;
    }
}
