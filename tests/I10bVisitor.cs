using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A visitor's hand on the AR_17, AR_25 and AR_31 scenes: drags as the event system sends them.
/// </summary>
internal static class I10bVisitor
{
    public static PointerEventData Pointer(Vector2 screen)
    {
        Input.mousePosition = screen;
        return new PointerEventData { position = screen };
    }

    /// Whether a clip is playing on some channel.
    public static bool Plays(string clip)
    {
        return ToolkitHost.Playing().Any(s => s.EndsWith(":" + clip));
    }

    /// Drags a piece from where it lies to a screen point; the pointer stays there.
    public static void Drag(MoveToRect piece, Vector2 to)
    {
        piece.OnBeginDrag(Pointer(piece.transform.position));
        piece.OnDrag(Pointer(to));
        piece.OnEndDrag(Pointer(to));
    }

    /// Where the receiver that takes this piece lies.
    public static Vector2 SlotOf(MoveToRect piece)
    {
        return piece.TargetRects.First(t => t.receiveIds.Contains(piece.uniqueId)).transform.position;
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
}
