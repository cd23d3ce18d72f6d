/*
 * Builds the bottle-and-hose scene with the SceneKit and Host helpers: a model under an "AR_6"
 * root, a glue gun and a water tank beside it, and a canvas of buttons, hints and explanation
 * pages. One AR_6_Button component collects the step buttons, the model, the glue gun and the
 * tank, while AR_6_Pop holds the explanation pages. Several lines reach children by index with
 * GetChild, so the order in which parts are created under a transform matters.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AR_6 bottle and hose: the model (hose, bottle with two glue points, the water, the hotspot),
/// the glue gun with its tip, the water tank, and the UI (intro and explanation pages, seven hints,
/// the step buttons, the end screen).
/// </summary>
public static class AR_6Scene
{
    public static void Build()
    {
        SceneKit.MainCamera();
        Transform root = SceneKit.Node(null, "AR_6", new Vector3(0, 0, 5));
        Transform model = SceneKit.Node(root, "Model", Vector3.zero);
        // The Animator is added disabled, so the model stays still until something enables it.
        model.gameObject.AddComponent<Animator>().enabled = false;
        Transform parts = SceneKit.Node(model, "Parts", Vector3.zero);
        SkinnedMeshRenderer hose = SceneKit.Part<SkinnedMeshRenderer>(parts, "GuanZi", Vector3.zero);
        // A trigger collider reports overlaps without pushing other bodies.
        hose.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        hose.gameObject.AddComponent<AR_6_Drag>();
        SceneKit.Node(hose.transform, "Flow", Vector3.zero);
        BoxCollider bottle = SceneKit.Part<BoxCollider>(parts, "PingZi", Vector3.zero);
        for (int i = 0; i < 2; i++)
        {
            // Two glue points on the bottle at local y = 0.4 - 0.8 * i: i = 0 gives 0.4 and i = 1
            // gives -0.4, each scaled to 0.2.
            SceneKit.Part<BoxCollider>(bottle.transform, "Jiao", new Vector3(0, 0.4f - 0.8f * i, 0)).transform.localScale = Vector3.one * 0.2f;
            // GetChild(i) reaches the glue point just made only while the bottle has no other
            // children; a child added before this loop would shift the index. Its renderer starts
            // disabled, so the points are hidden.
            bottle.transform.GetChild(i).gameObject.AddComponent<MeshRenderer>().enabled = false;
        }
        Transform water = SceneKit.Node(model, "Water", Vector3.zero);
        SceneKit.Part<MeshRenderer>(water, "Shui", Vector3.zero);
        // The water stays inactive until other code turns it on.
        water.gameObject.SetActive(false);
        SceneKit.Part<RotateMouseDown>(model, "HotSpot", new Vector3(0, 0.5f, 0)).gameObject.AddComponent<BoxCollider>();

        AR_6_Button steps = new GameObject("AR_6_Button").AddComponent<AR_6_Button>();
        steps.ap1 = steps.gameObject.AddComponent<AudioPlayer>();
        steps.ap2 = steps.gameObject.AddComponent<AudioPlayer>();
        steps.model = model;
        steps.jiaoQiang = SceneKit.Part<AR_6_Drag1>(root, "JiaoQiang", new Vector3(1.5f, -1, 0)).transform;
        steps.jiaoQiang.gameObject.AddComponent<BoxCollider>();
        SceneKit.Part<JiangQiangTrigger>(steps.jiaoQiang, "Tip", new Vector3(-0.6f, 0, 0)).gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // Child 0 is the Tip made just above, the glue gun's first child.
        steps.jiaoQiang.GetChild(0).localScale = Vector3.one * 0.2f;
        steps.shuiGang = SceneKit.Node(root, "ShuiGang", Vector3.zero);

        RectTransform canvas = Host.Canvas("Canvas");
        // Button i is named names[i], so this array fixes the order of steps.buttons.
        string[] names = { "GuanZi", "PingZi", "JiaoQiang", "ShuiGang", "Info", "End" };
        steps.buttons = new Button[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            steps.buttons[i] = Host.Ui<Button>(canvas, names[i]);
        }
        steps.finger = Host.Ui<RectTransform>(canvas, "Finger");
        steps.tips = Host.Ui<RectTransform>(canvas, "Tips").gameObject;
        steps.tips1 = Host.Ui<RectTransform>(canvas, "Tips1").gameObject;
        Host.Ui<Image>(steps.tips1.transform, "Circle0");
        Host.Ui<Image>(steps.tips1.transform, "Circle1");
        steps.finger1 = Host.Ui<RectTransform>(canvas, "Finger1").gameObject;

        AR_6_Pop1 hints = Host.Ui<AR_6_Pop1>(canvas, "Hints");
        hints.audioPlayer = hints.gameObject.AddComponent<AudioPlayer>();
        for (int i = 0; i < 7; i++)
        {
            Host.Ui<TextMeshProUGUI>(hints.transform, "Hint" + i);
        }

        AR_6_Pop pop = Host.Ui<Image>(canvas, "Pop").gameObject.AddComponent<AR_6_Pop>();
        pop.ap1 = pop.gameObject.AddComponent<AudioPlayer>();
        Transform pages = Host.Ui<RectTransform>(pop.transform, "Pages");
        pop.pops = new GameObject[3];
        for (int i = 0; i < pop.pops.Length; i++)
        {
            pop.pops[i] = Host.Ui<Image>(pages, "Page" + i).gameObject;
        }
        pop.exitBtn = Host.Ui<Button>(pop.transform, "Exit");
        pop.finger = Host.Ui<RectTransform>(canvas, "ExplainFinger");
        // The loop starts at 1, so only Explain1 and Explain2 are created, and page 0 gets no
        // button.
        for (int i = 1; i < pop.pops.Length; i++)
        {
            // A for loop shares one i across iterations; without this copy every listener would
            // see the final value, 3, which is past the last page.
            int page = i;
            Host.Ui<Button>(canvas, "Explain" + i).onClick.AddListener(() => pop.SetActiveAndTween(page));
        }
        SceneKit.End(canvas);
    }
}
