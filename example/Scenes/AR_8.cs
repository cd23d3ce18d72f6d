using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static I10aKit;

/// <summary>
/// AR_8 mitochondria: five labels, each with a marker that follows it while dragged, dropped on
/// the receiver over its part of the model (markers of group 8: labels 0–4, parts 10–14); the
/// description pop, the guided steps, their animators and pages.
/// </summary>
public static class AR_8Scene
{
    public static void Build()
    {
        Camera cam = Cam("Camera", new Vector3(0, 0, -10));
        Transform model = Thing(null, "Mitochondria").transform;
        Transform canvas = Host.Canvas("AR_8Canvas");
        Logic_AR_8 logic = Thing(null, "Logic_AR_8").AddComponent<Logic_AR_8>();
        logic.before = new Material(Shader.Find("Standard")) { name = "before" };
        logic.after = new Material(Shader.Find("Standard")) { name = "after" };
        logic.MoveToRects = new MoveToRect[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject part = Thing(model, "Part" + i);
            part.transform.position = new Vector3(-4 + 2 * i, 1, 0);
            part.AddComponent<MeshRenderer>().sharedMaterial = logic.before;
            MoveToRectReceiver target = Marked(canvas, "Target" + i, part, 8, 10 + i, cam).gameObject.AddComponent<MoveToRectReceiver>();
            target.receiveIds = new[] { i };
            ObjectMarkerUISync label = Marked(canvas, "Label" + i, Thing(model, "Marker" + i), 8, i, cam);
            label.reverse = true;
            label.transform.localPosition = new Vector3(-600 + 300 * i, -400);
            logic.MoveToRects[i] = label.gameObject.AddComponent<MoveToRect>();
            logic.MoveToRects[i].uniqueId = i;
            logic.MoveToRects[i].TargetRects = new[] { target };
        }

        logic.pop = Ui(canvas, "Pop", false);
        logic.popExitButton = Btn(logic.pop.transform, "Exit");
        logic.OpTip = Ui(canvas, "OpTip", false);
        logic.OpTipClose = Btn(logic.OpTip.transform, "Close");
        logic.Despop = Ui(canvas, "DesPop").AddComponent<RenvaDex.Game.ShowHide>();
        Transform des = logic.Despop.transform;
        logic.desPopNpc = Host.Ui<Image>(des, "Npc");
        logic.desPopSign = Host.Ui<Image>(des, "Sign");
        logic.desPopLine = Host.Ui<Image>(des, "Line");
        logic.desPopTitle = Text(des, "Title");
        logic.desPopDes = Text(des, "Des");
        logic.despopNpcImages = Enumerable.Range(0, 7).Select(i => Sprite("npc" + i)).ToArray();
        logic.despopSignImages = Enumerable.Range(0, 7).Select(i => Sprite("sign" + i)).ToArray();
        logic.despopTitleStrings = Enumerable.Range(0, 7).Select(i => i < 5 ? "Part " + i : "").ToArray();
        logic.despopDesStrings = Enumerable.Range(0, 7).Select(i => "Description " + i).ToArray();

        logic.enter = Thing(model, "Enter").AddComponent<Animator>();
        logic.zhuanquan = Thing(model, "Zhuanquan", false).AddComponent<Animator>();
        logic.exit = Thing(model, "Exit").AddComponent<Animator>();
        logic.step5 = Step(canvas, "Step5");
        logic.step55 = Step(canvas, "Step55");
        logic.step6 = Step(canvas, "Step6");
        logic.step7 = Step(canvas, "Step7");
        logic.page7 = Ui(canvas, "Page7", false);
        logic.closestep7 = Btn(logic.page7.transform, "Close");
        logic.step8 = Step(canvas, "Step8");
        logic.page8 = Ui(canvas, "Page8", false);
        logic.closestep8 = Btn(logic.page8.transform, "Close");
        logic.page9 = Ui(canvas, "Page9", false);
        logic.close = Btn(logic.page9.transform, "Close");
        logic.retry = Btn(logic.page9.transform, "Retry");
    }

    private static Button Step(Transform canvas, string name)
    {
        Button step = Btn(canvas, name);
        step.gameObject.SetActive(false);
        return step;
    }
}
