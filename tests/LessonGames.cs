using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A visitor in the lesson games: presses what is on screen, taps objects the raycaster can hit,
/// and reads what the scene shows.
/// </summary>
internal static class LessonGames
{
    /// The object of that name under the game, hidden ones included.
    public static Transform Find(Component game, string name)
    {
        return game.transform.RenvaDexFindChild(name);
    }

    public static bool Shown(Component game, string name)
    {
        return Find(game, name).gameObject.activeInHierarchy;
    }

    public static string Text(Component game, string name)
    {
        return game.transform.RenvaDexTextMeshProFindChild(name).text;
    }

    /// Presses a button that is on screen, then lets a frame pass.
    public static void Press(Component game, string name)
    {
        Button button = game.transform.RenvaDexButtonFindChild(name);
        Assert.True(button.gameObject.activeInHierarchy, name + " is not on screen");
        button.OnPointerClick(new PointerEventData());
        EngineLoop.Step(1f / 60f);
    }

    /// A tap on an object: it arrives only while one of its colliders is on.
    public static void Tap(Component target)
    {
        if (target.GetComponentsInChildren<BoxCollider>().Any(c => c.enabled))
        {
            target.GetComponent<EventTrigger>().OnPointerClick(new PointerEventData());
        }
    }

    /// Clips playing now, as "clip".
    public static string[] Playing()
    {
        return Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
    }

    /// Lets long stretches of game time pass at ten frames a second.
    public static void Wait(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds * 10); i++)
        {
            EngineLoop.Step(0.1f);
        }
    }
}
