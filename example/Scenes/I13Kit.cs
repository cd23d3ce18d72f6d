using RenvaDex.Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parts the mini games of issue 13 share: their manager on the canvas, pages (ShowHide of the
/// Active type, hidden until shown), buttons, texts, sound players and the retry/home buttons.
/// </summary>
public static class I13Kit
{
    /// <summary>
    /// The canvas with the game's manager on it, so the manager finds every page below it.
    /// </summary>
    public static T Manager<T>() where T : Component
    {
        return Host.Canvas("Canvas").gameObject.AddComponent<T>();
    }

    public static ShowHide Page(Transform parent, string name)
    {
        return Host.Ui<ShowHide>(parent, name);
    }

    public static Button Button(Transform parent, string name)
    {
        return Host.Ui<Image>(parent, name).gameObject.AddComponent<Button>();
    }

    /// <summary>
    /// A button that shows and hides itself as a page does.
    /// </summary>
    public static Button PageButton(Transform parent, string name)
    {
        return Page(parent, name).gameObject.AddComponent<Button>();
    }

    public static TextMeshProUGUI Text(Transform parent, string name)
    {
        return Host.Ui<TextMeshProUGUI>(parent, name);
    }

    /// <summary>
    /// A sound player whose clip is named as the player.
    /// </summary>
    public static AudioPlayer Audio(Transform parent, string name)
    {
        AudioPlayer player = Host.Ui<AudioPlayer>(parent, name);
        player.audioKey = name;
        return player;
    }

    /// <summary>
    /// The try-again and home buttons.
    /// </summary>
    public static void Retry(Transform parent, string again = "InteractiveEndTryAgain", string home = "ReturnHomePage")
    {
        Button(parent, again);
        Button(parent, home);
    }

    /// <summary>
    /// The end page with its try-again and home buttons.
    /// </summary>
    public static ShowHide End(Transform canvas, string name = "GameVictory", string again = "InteractiveEndTryAgain", string home = "ReturnHomePage")
    {
        ShowHide end = Page(canvas, name);
        Retry(end.transform, again, home);
        return end;
    }
}
