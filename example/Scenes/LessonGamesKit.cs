using RenvaDex.Game;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Small parts the lesson games' scenes share (windmill, deep sea, engine mystery, eye structure,
/// garbage sorting): panels that show and hide by activation, buttons, texts and sound players.
/// </summary>
public static class LessonGamesKit
{
    /// <summary>
    /// A panel the code shows and hides by name; hidden unless shown is set.
    /// </summary>
    public static ShowHide Panel(Transform parent, string name, bool shown = false)
    {
        ShowHide panel = Host.Ui<ShowHide>(parent, name);
        panel.defaultShow = shown;
        return panel;
    }

    /// <summary>
    /// A panel with its close button inside it.
    /// </summary>
    public static ShowHide Page(Transform parent, string name, string exit)
    {
        ShowHide page = Panel(parent, name);
        Host.Ui<Button>(page.transform, exit);
        return page;
    }

    /// <summary>
    /// A button that is also shown and hidden by name.
    /// </summary>
    public static Button PanelButton(Transform parent, string name)
    {
        return Panel(parent, name).gameObject.AddComponent<Button>();
    }

    public static TextMeshProUGUI Text(Transform parent, string name, string text = "")
    {
        TextMeshProUGUI label = Host.Ui<TextMeshProUGUI>(parent, name);
        label.text = text;
        return label;
    }

    /// <summary>
    /// A player of the named clip on the sound track.
    /// </summary>
    public static AudioPlayer Sound(Transform parent, string name, string clip, bool loop = false)
    {
        AudioPlayer player = Host.Ui<AudioPlayer>(parent, name);
        player.trackType = TrackType.Sound;
        player.audioKey = clip;
        player.loop = loop;
        return player;
    }

    /// <summary>
    /// The end page with its retry and home buttons.
    /// </summary>
    public static ShowHide Victory(Transform parent, string name = "GameVictory")
    {
        ShowHide page = Page(parent, name, "InteractiveEndTryAgain");
        Host.Ui<Button>(page.transform, "ReturnHomePage");
        return page;
    }

    /// <summary>
    /// Adds an EventTrigger entry calling action, as a scene's inspector does.
    /// </summary>
    public static void On(GameObject go, EventTriggerType type, UnityEngine.Events.UnityAction action)
    {
        GameUtility.OnEventTrigger(go, type, data => action());
    }
}
