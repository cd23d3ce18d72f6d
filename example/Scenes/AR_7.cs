/*
 * Builds the magnetic field scene: a turning earth under an "AR_7" root with two looks, two groups
 * of field lines and a north/south anchor pair, plus a canvas driven by AR_7_Controller. The
 * controller, named field here, holds references to both the 3D objects and the UI, and the
 * earth's rotateEvent calls its HideRotatePop. The three pop components each get their own
 * AudioPlayer and child texts. Objects meant to turn with the earth are parented under turn, while
 * Animal sits on the root instead.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AR_7 magnetic field: the turning earth (two looks, field line groups, pole anchors), and the UI
/// (intro pop, connect/disconnect/complete buttons, pole points and labels, tips, the three pop
/// panels, the end screen).
/// </summary>
public static class AR_7Scene
{
    public static void Build()
    {
        Camera camera = SceneKit.MainCamera(new Vector3(0, 0, -10));
        Transform root = SceneKit.Node(null, "AR_7", Vector3.zero);
        ZENRARO_RotateModel turn = SceneKit.Part<ZENRARO_RotateModel>(root, "Earth", Vector3.zero);
        // The rotator gets the same camera that MainCamera returned.
        turn._Camera = camera;
        RectTransform canvas = Host.Canvas("Canvas");
        AR_7_Controller field = Host.Ui<AR_7_Controller>(canvas, "AR_7_Controller");
        // Each rotation reported by the earth calls HideRotatePop on the controller.
        turn.rotateEvent.AddListener(field.HideRotatePop);
        field.ap1 = field.gameObject.AddComponent<AudioPlayer>();
        field.ap2 = field.gameObject.AddComponent<AudioPlayer>();
        field.earth1 = SceneKit.Node(turn.transform, "Earth1", Vector3.zero).gameObject;
        field.earth2 = SceneKit.Node(turn.transform, "Earth2", Vector3.zero).gameObject;
        field.animal = SceneKit.Node(root, "Animal", Vector3.zero).gameObject;
        // Two field line groups, CiGanXian0 and CiGanXian1, each with two lines.
        field.ciGanXian = new Transform[2];
        for (int i = 0; i < field.ciGanXian.Length; i++)
        {
            field.ciGanXian[i] = SceneKit.Node(turn.transform, "CiGanXian" + i, Vector3.zero);
            for (int j = 0; j < 2; j++)
            {
                // Reading Renderer.material gives each line its own material instance, so setting
                // _Opacity to 1 here affects only that line.
                SceneKit.Part<MeshRenderer>(field.ciGanXian[i], "Line" + j, Vector3.zero).material.SetFloat("_Opacity", 1f);
            }
        }
        field.nanbeiji = SceneKit.Node(turn.transform, "NanBeiJi", Vector3.zero);
        // N and S sit 2 units above and below the anchor, which the hot points use as their parent
        // reference.
        SceneKit.Node(field.nanbeiji, "N", new Vector3(0, 2, 0));
        SceneKit.Node(field.nanbeiji, "S", new Vector3(0, -2, 0));

        field.pop = Host.Ui<Image>(canvas, "Pop").transform;
        Host.Ui<Button>(field.pop, "Close").onClick.AddListener(field.PopExitEvent);
        field.lianjie = Host.Ui<Button>(canvas, "LianJie");
        field.duankai = Host.Ui<Button>(canvas, "DuanKai");
        field.complete = Host.Ui<Button>(canvas, "Complete");
        AR_7_HotPoint points = Host.Ui<AR_7_HotPoint>(canvas, "Points");
        points.hotPointParent = field.nanbeiji;
        field.point1 = Host.Ui<Button>(points.transform, "Point1");
        field.point2 = Host.Ui<Button>(points.transform, "Point2");
        // Index 0 is Bei and index 1 is Nan; both labels start hidden.
        field.nanbei = new Transform[] { Host.Ui<TextMeshProUGUI>(canvas, "Bei").transform, Host.Ui<TextMeshProUGUI>(canvas, "Nan").transform };
        foreach (Transform label in field.nanbei)
        {
            label.gameObject.SetActive(false);
        }
        field._360 = Host.Ui<Image>(canvas, "360").gameObject;
        field.centerUi = Host.Ui<RectTransform>(canvas, "CenterUi").gameObject;
        field.Tips1 = Host.Ui<RectTransform>(canvas, "Tips1").gameObject;
        field.Tips2 = Host.Ui<RectTransform>(canvas, "Tips2").gameObject;

        AR_7_Pop1 pop1 = Host.Ui<AR_7_Pop1>(canvas, "Pop1");
        pop1.audioPlayer = pop1.gameObject.AddComponent<AudioPlayer>();
        AR_7_Pop2 pop2 = Host.Ui<AR_7_Pop2>(canvas, "Pop2");
        pop2.ap1 = pop2.gameObject.AddComponent<AudioPlayer>();
        pop2.bg = Host.Ui<RectTransform>(pop2.transform, "Bg");
        pop2.texts = new GameObject[3];
        // One loop fills two panels: Tip0 to Tip2 on pop1, and Text0 to Text2 on pop2's Bg, which
        // are stored in texts.
        for (int i = 0; i < 3; i++)
        {
            Host.Ui<TextMeshProUGUI>(pop1.transform, "Tip" + i);
            pop2.texts[i] = Host.Ui<TextMeshProUGUI>(pop2.bg, "Text" + i).gameObject;
        }
        pop2.continueBtn = Host.Ui<Button>(pop2.bg, "Continue");
        AR_7_Pop3 pop3 = Host.Ui<AR_7_Pop3>(canvas, "Pop3");
        pop3.ap1 = pop3.gameObject.AddComponent<AudioPlayer>();
        // Each side panel, 400 by 600, gets its own Text and Close button.
        foreach (string side in new[] { "Right", "Left" })
        {
            RectTransform panel = Host.Ui<RectTransform>(pop3.transform, side);
            panel.sizeDelta = new Vector2(400, 600);
            Host.Ui<TextMeshProUGUI>(panel, "Text");
            Host.Ui<Button>(panel, "Close");
        }
        SceneKit.End(canvas);
    }
}
