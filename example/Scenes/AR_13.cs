/*
 * Builds the weathervane exhibit and wires it into Logic_AR_13: the popup and its exit, the model,
 * the drag pad, the per-step timelines, tips and description pages, and the end pad. The logic and
 * model objects sit at the scene root, and the panels sit on the canvas.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using static SceneKit;

/// <summary>
/// AR_13 weathervane: the intro pop, the model, the op pad with its two draggable items and their
/// target, a timeline and a description page for each of the four steps, and the end pad.
/// </summary>
public static class AR_13Scene
{
    public static void Build()
    {
        Transform canvas = Host.Canvas("AR_13Canvas");
        Logic_AR_13 logic = Node(null, "Logic_AR_13").AddComponent<Logic_AR_13>();
        logic.pop = Child(canvas, "Pop", false);
        logic.popExitButton = Button(logic.pop.transform, "Exit");
        logic.Model = Node(null, "Model", false);
        logic.taizi = Node(logic.Model.transform, "taizi");
        Transform pad = (logic.opPad = Child(canvas, "OpPad", false)).transform;
        logic.moveItemPos0 = Child(pad, "MoveItemPos0").transform;
        logic.moveItemPos1 = Child(pad, "MoveItemPos1").transform;
        // The home anchors sit 600 to the left and right of the pad's centre and 300 below it. The
        // pieces copy these positions, so each piece starts on its anchor.
        logic.moveItemPos0.localPosition = new Vector3(-600, -300);
        logic.moveItemPos1.localPosition = new Vector3(600, -300);
        // The receiver at the pad's centre is built with ids 0 and 1, the same ids the two pieces
        // carry.
        logic.target = Receiver(pad, "Target", Vector2.zero, 0, 1);
        logic.moveItem0 = Piece(pad, "MoveItem0", logic.moveItemPos0.localPosition, 0, logic.target);
        logic.moveItem1 = Piece(pad, "MoveItem1", logic.moveItemPos1.localPosition, 1, logic.target);
        logic.opTip = Child(pad, "OpTip").AddComponent<RenvaDex.Game.ShowHide>();
        logic.opTip.defaultShow = true;
        logic.tipText = Text(logic.opTip.transform, "Text");
        logic.arrow = (RectTransform)Child(pad, "Arrow").transform;
        logic.tipStrings = new[] { "Tip 1", "Tip 2", "Tip 3", "Tip 4" };
        // There are four timelines, four tip strings and four description pages, one set per step.
        // Each timeline is given a duration of 3.
        logic.stepTimelines = Enumerable.Range(0, 4).Select(i => Node(logic.Model.transform, "Timeline" + i).AddComponent<PlayableDirector>()).ToArray();
        foreach (PlayableDirector timeline in logic.stepTimelines)
        {
            timeline.duration = 3;
        }
        logic.desPages = Children(canvas, "DesPage", 4);
        logic.desPageExitButtons = logic.desPages.Select(p => Button(p.transform, "Exit")).ToArray();
        logic.endPad = Child(canvas, "EndPad", false);
        logic.close = Button(logic.endPad.transform, "Close");
        logic.retry = Button(logic.endPad.transform, "Retry");
    }
}
