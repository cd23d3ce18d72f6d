using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using static I10aKit;

/// <summary>
/// AR_13 weathervane: the intro pop, the model, the op pad with its two draggable items and their
/// target, a timeline and a description page for each of the four steps, and the end pad.
/// </summary>
public static class AR_13Scene
{
    public static void Build()
    {
        Transform canvas = Host.Canvas("AR_13Canvas");
        Logic_AR_13 logic = Thing(null, "Logic_AR_13").AddComponent<Logic_AR_13>();
        logic.pop = Ui(canvas, "Pop", false);
        logic.popExitButton = Btn(logic.pop.transform, "Exit");
        logic.Model = Thing(null, "Model", false);
        logic.taizi = Thing(logic.Model.transform, "taizi");
        Transform pad = (logic.opPad = Ui(canvas, "OpPad", false)).transform;
        logic.moveItemPos0 = Ui(pad, "MoveItemPos0").transform;
        logic.moveItemPos1 = Ui(pad, "MoveItemPos1").transform;
        logic.moveItemPos0.localPosition = new Vector3(-600, -300);
        logic.moveItemPos1.localPosition = new Vector3(600, -300);
        logic.target = Receiver(pad, "Target", Vector2.zero, 0, 1);
        logic.moveItem0 = Piece(pad, "MoveItem0", logic.moveItemPos0.localPosition, 0, logic.target);
        logic.moveItem1 = Piece(pad, "MoveItem1", logic.moveItemPos1.localPosition, 1, logic.target);
        logic.opTip = Ui(pad, "OpTip").AddComponent<RenvaDex.Game.ShowHide>();
        logic.opTip.defaultShow = true;
        logic.tipText = Text(logic.opTip.transform, "Text");
        logic.arrow = (RectTransform)Ui(pad, "Arrow").transform;
        logic.tipStrings = new[] { "Tip 1", "Tip 2", "Tip 3", "Tip 4" };
        logic.stepTimelines = Enumerable.Range(0, 4).Select(i => Thing(logic.Model.transform, "Timeline" + i).AddComponent<PlayableDirector>()).ToArray();
        foreach (PlayableDirector timeline in logic.stepTimelines)
        {
            timeline.duration = 3;
        }
        logic.desPages = Enumerable.Range(0, 4).Select(i => Ui(canvas, "DesPage" + i, false)).ToArray();
        logic.desPageExitButtons = logic.desPages.Select(p => Btn(p.transform, "Exit")).ToArray();
        logic.endPad = Ui(canvas, "EndPad", false);
        logic.close = Btn(logic.endPad.transform, "Close");
        logic.retry = Btn(logic.endPad.transform, "Retry");
    }
}
