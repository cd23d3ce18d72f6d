/*
 * Builds the mitochondria scene: five model parts with a canvas target over each, five draggable
 * labels, a description pop, and the guided step buttons and pages, all wired into Logic_AR_8.
 * Each label carries a MoveToRect whose uniqueId equals its index, and each target has a
 * MoveToRectReceiver that accepts only that id, so label i can be dropped only on the target over
 * part i. Markers of group 8 tie both the labels and the targets to 3D nodes through cam.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// AR_8 mitochondria: five labels, each with a marker that follows it while dragged, dropped on
/// the receiver over its part of the model (markers of group 8: labels 0–4, parts 10–14); the
/// description pop, the guided steps, their animators and pages.
/// </summary>
public static class AR_8Scene
{
    public static void Build()
    {
        Camera cam = Camera("Camera", new Vector3(0, 0, -10));
        Transform model = Node(null, "Mitochondria").transform;
        Transform canvas = Host.Canvas("AR_8Canvas");
        Logic_AR_8 logic = Node(null, "Logic_AR_8").AddComponent<Logic_AR_8>();
        // Two Standard shader materials; every part starts with before, and after is left for
        // Logic_AR_8 to swap in.
        logic.before = new Material(Shader.Find("Standard")) { name = "before" };
        logic.after = new Material(Shader.Find("Standard")) { name = "after" };
        logic.MoveToRects = new MoveToRect[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject part = Node(model, "Part" + i);
            // The parts line up along x at -4, -2, 0, 2 and 4 for i = 0 to 4.
            part.transform.position = new Vector3(-4 + 2 * i, 1, 0);
            part.AddComponent<MeshRenderer>().sharedMaterial = logic.before;
            // Target markers use ids 10 to 14, so they never clash with the label ids 0 to 4 in
            // the same group.
            MoveToRectReceiver target = Marked(canvas, "Target" + i, part, 8, 10 + i, cam).gameObject.AddComponent<MoveToRectReceiver>();
            // Accepts only id i, matching the uniqueId i set on label i below.
            target.receiveIds = new[] { i };
            ObjectMarkerUISync label = Marked(canvas, "Label" + i, Node(model, "Marker" + i), 8, i, cam);
            label.reverse = true;
            // The labels start in a row at y = -400, from x = -600 for label 0 to x = 600 for
            // label 4.
            label.transform.localPosition = new Vector3(-600 + 300 * i, -400);
            logic.MoveToRects[i] = label.gameObject.AddComponent<MoveToRect>();
            logic.MoveToRects[i].uniqueId = i;
            logic.MoveToRects[i].TargetRects = new[] { target };
        }

        logic.pop = Child(canvas, "Pop", false);
        logic.popExitButton = Button(logic.pop.transform, "Exit");
        logic.OpTip = Child(canvas, "OpTip", false);
        logic.OpTipClose = Button(logic.OpTip.transform, "Close");
        logic.Despop = Child(canvas, "DesPop").AddComponent<RenvaDex.Game.ShowHide>();
        Transform des = logic.Despop.transform;
        logic.desPopNpc = Host.Ui<Image>(des, "Npc");
        logic.desPopSign = Host.Ui<Image>(des, "Sign");
        logic.desPopLine = Host.Ui<Image>(des, "Line");
        logic.desPopTitle = Text(des, "Title");
        logic.desPopDes = Text(des, "Des");
        // Each of these four arrays has seven entries, and they share one index for the pop's npc
        // image, sign image, title and text.
        logic.despopNpcImages = Enumerable.Range(0, 7).Select(i => Sprite("npc" + i)).ToArray();
        logic.despopSignImages = Enumerable.Range(0, 7).Select(i => Sprite("sign" + i)).ToArray();
        // Only the first five entries, one per part, get a part title; entries 5 and 6 do not.
        logic.despopTitleStrings = Enumerable.Range(0, 7).Select(i => i < 5 ? "Part " + i : "").ToArray();
        logic.despopDesStrings = Enumerable.Range(0, 7).Select(i => "Description " + i).ToArray();

        logic.enter = Node(model, "Enter").AddComponent<Animator>();
        logic.zhuanquan = Node(model, "Zhuanquan", false).AddComponent<Animator>();
        logic.exit = Node(model, "Exit").AddComponent<Animator>();
        logic.step5 = Button(canvas, "Step5", false);
        logic.step55 = Button(canvas, "Step55", false);
        logic.step6 = Button(canvas, "Step6", false);
        logic.step7 = Button(canvas, "Step7", false);
        logic.page7 = Child(canvas, "Page7", false);
        logic.closestep7 = Button(logic.page7.transform, "Close");
        logic.step8 = Button(canvas, "Step8", false);
        logic.page8 = Child(canvas, "Page8", false);
        logic.closestep8 = Button(logic.page8.transform, "Close");
        logic.page9 = Child(canvas, "Page9", false);
        logic.close = Button(logic.page9.transform, "Close");
        logic.retry = Button(logic.page9.transform, "Retry");
    }
}
