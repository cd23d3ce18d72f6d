using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A visitor in the app's scenes: finds what is on screen by name or path, presses buttons, taps
/// objects, drags, turns and swipes, hears what plays and lets time pass.
/// </summary>
internal static class Visitor
{
    /// The scene's canvas, named "Canvas".
    public static Transform Ui => GameObject.Find("Canvas").transform;

    /// The component of that type at a path on the canvas.
    public static T Get<T>(string path)
    {
        return Ui.Find(path).GetComponent<T>();
    }

    /// The object of that name under root, hidden ones included.
    public static Transform Find(Component root, string name)
    {
        return root.transform.RenvaDexFindChild(name);
    }

    /// Whether the object at a path on the canvas is on screen.
    public static bool Shown(string path)
    {
        return Ui.Find(path).gameObject.activeInHierarchy;
    }

    /// Whether the object of that name under root is on screen.
    public static bool Shown(Component root, string name)
    {
        return Find(root, name).gameObject.activeInHierarchy;
    }

    /// What the text of that name under root shows.
    public static string Text(Component root, string name)
    {
        return root.transform.RenvaDexTextMeshProFindChild(name).text;
    }

    /// Whether the main pad shows its title bar.
    public static bool TitlePad()
    {
        return Object.FindObjectOfType<MainPad>().TitlePad.activeSelf;
    }

    /// Presses a button that is on screen, as the event system sends the click, then lets a frame
    /// of that length pass.
    public static void Press(Button button, float frame = 1f / 60f)
    {
        Assert.True(button.gameObject.activeInHierarchy, button.name + " is not on screen");
        button.OnPointerClick(new PointerEventData());
        EngineLoop.Step(frame);
    }

    /// Presses the button of that name under root.
    public static void Press(Component root, string name, float frame = 1f / 60f)
    {
        Press(root.transform.RenvaDexButtonFindChild(name), frame);
    }

    /// Raises a button's click, then lets a frame of that length pass (none for 0); times over.
    public static void Click(Component button, float frame = 0.02f, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            button.GetComponent<Button>().onClick.Invoke();
            if (frame > 0)
            {
                EngineLoop.Step(frame);
            }
        }
    }

    /// Clicks the button of that name under root.
    public static void Click(Component root, string name)
    {
        Click(root.transform.RenvaDexButtonFindChild(name));
    }

    /// Clicks the button at a path on the canvas, with no frame after it.
    public static void Click(string path)
    {
        Click(Ui.Find(path), 0);
    }

    /// A tap on an object: it arrives only while one of its colliders is on.
    public static void Tap(Component target)
    {
        if (target.GetComponentsInChildren<BoxCollider>().Any(c => c.enabled))
        {
            target.GetComponent<EventTrigger>().OnPointerClick(new PointerEventData());
        }
    }

    /// The pointer at a screen point, where the mouse now is.
    public static PointerEventData Pointer(Vector2 screen)
    {
        Input.mousePosition = screen;
        return new PointerEventData { position = screen };
    }

    /// Drags from one screen point to another as the event system sends it; the pointer stays there.
    public static void Drag(IBeginDragHandler piece, Vector2 from, Vector2 to)
    {
        piece.OnBeginDrag(Pointer(from));
        ((IDragHandler)piece).OnDrag(Pointer(to));
        ((IEndDragHandler)piece).OnEndDrag(Pointer(to));
    }

    /// Drags a piece from where it lies to a screen point.
    public static void Drag(MoveToRect piece, Vector2 to)
    {
        Drag(piece, piece.transform.position, to);
    }

    /// Where the receiver that takes this piece lies.
    public static Vector2 SlotOf(MoveToRect piece)
    {
        return piece.TargetRects.First(t => t.receiveIds.Contains(piece.uniqueId)).transform.position;
    }

    /// Drops a piece onto the receiver that takes it.
    public static void Drop(MoveToRect piece)
    {
        Drag(piece, SlotOf(piece));
    }

    /// A horizontal drag across a UI that turns a model, one step a frame.
    public static void Turn(ObjectMarkerUISync ui, int steps)
    {
        ui.OnBeginDrag(Pointer(new Vector2(300, 500)));
        for (int i = 1; i <= steps; i++)
        {
            ui.OnDrag(Pointer(new Vector2(300 + 100 * i, 500)));
            EngineLoop.Step(1f / 60f);
        }
        ui.OnEndDrag(Pointer(new Vector2(300 + 100 * steps, 500)));
    }

    /// A quick horizontal swipe of a finger across a touch area.
    public static void Swipe(TouchClick area, float dx)
    {
        Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(dx / 10, 0) });
        area.OnBeginDrag(Pointer(new Vector2(960, 500)));
        EngineLoop.Step(0.1f);
        area.OnEndDrag(Pointer(new Vector2(960 + dx, 500)));
        Input.touches.Clear();
        EngineLoop.Step(0.1f);
    }

    /// The clips playing now, in order of name.
    public static string[] Playing()
    {
        return ToolkitHost.Playing().Select(p => p.Substring(p.IndexOf(':') + 1)).OrderBy(n => n).ToArray();
    }

    /// Whether a clip is playing on some channel.
    public static bool Plays(string clip)
    {
        return Playing().Contains(clip);
    }

    /// Asserts that two points lie within the tolerance of each other.
    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, was {actual}");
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
