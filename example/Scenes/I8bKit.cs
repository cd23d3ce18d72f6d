using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

/// <summary>
/// Parts the AR_11, AR_12 and AR_14 scenes share: the controller with its two players, popups,
/// image buttons, plain nodes, blank sprites and the end screen.
/// </summary>
public static class I8bKit
{
    /// <summary>
    /// The controller: cues on audioPlayer1, scene sounds on channel 0 of the sfx track.
    /// </summary>
    public static T Contro<T>(Transform canvas) where T : ControParent
    {
        T contro = Host.Ui<T>(canvas, typeof(T).Name);
        contro.audioPlayer1 = Host.Ui<AudioPlayer>(contro.transform, "audioPlayer1");
        contro.audioPlayer2 = Host.Ui<AudioPlayer>(contro.transform, "audioPlayer2");
        contro.audioPlayer2.trackType = TrackType.Sfx;
        contro.audioPlayer2.channel = 0;
        return contro;
    }

    /// <summary>
    /// A popup: its backdrop Image, child 0 the panel with a text and, at child 1, the close button.
    /// </summary>
    public static RectTransform Popup(Transform parent, string name)
    {
        RectTransform pop = Host.Ui<Image>(parent, name).rectTransform;
        RectTransform panel = Host.Ui<RectTransform>(pop, "panel");
        Host.Ui<TextMeshProUGUI>(panel, "text");
        ImageButton(panel, "close");
        return pop;
    }

    public static Button ImageButton(Transform parent, string name)
    {
        return Host.Ui<Image>(parent, name).gameObject.AddComponent<Button>();
    }

    /// <summary>
    /// A scene object outside the canvas, under parent when given.
    /// </summary>
    public static GameObject Node(Transform parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    public static Sprite Sprite(string name)
    {
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// ZENRARO's end screen, which Game_End.Instance.Open shows.
    /// </summary>
    public static Game_End End(Transform canvas)
    {
        Game_End end = Host.Ui<Image>(canvas, "Game_End").gameObject.AddComponent<Game_End>();
        end.ap1 = Host.Ui<AudioPlayer>(end.transform, "ap1");
        end.ap2 = Host.Ui<AudioPlayer>(end.transform, "ap2");
        end.backMainPage = ImageButton(end.transform, "backMainPage");
        end.againBtn = ImageButton(end.transform, "againBtn");
        return end;
    }
}
