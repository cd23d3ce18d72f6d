/*
 * Builds the garbage-sorting scene in two parts. A manager object moved 10 units along z holds the
 * sound players, six bins and twelve items, and a separate canvas holds the UI pages and score
 * texts. Each item gets its bin type from Items, a shared target point and an Amplification of 1.5
 * on each axis. Each bin gets its type, an animator, arrows and a score pop-up with award and
 * deduction parts.
 */
using UnityEngine;
using static SceneKit;
using Type = GarbageSortingMgr.TrashCanType;

/// <summary>
/// Garbage sorting: twelve items and six bins in the world, 10 units ahead, the pages and score
/// on a canvas.
/// </summary>
public static class GarbageSortingMgrScene
{
    /// <summary>
    /// The items, two of each bin's kind.
    /// </summary>
    private static readonly (string name, Type type)[] Items =
    {
        ("碎玻璃", Type.FeiKeRan), ("陶瓷碗", Type.FeiKeRan), ("旧沙发", Type.DaXing), ("旧自行车", Type.DaXing),
        ("纸盒", Type.RongJi), ("塑料袋", Type.RongJi), ("易拉罐", Type.Guan), ("罐头盒", Type.Guan),
        ("矿泉水瓶", Type.SuLiaoPing), ("饮料瓶", Type.SuLiaoPing), ("剩饭", Type.KeRan), ("废纸", Type.KeRan),
    };

    public static void Build()
    {
        GarbageSortingMgr mgr = new GameObject("GarbageSorting").AddComponent<GarbageSortingMgr>();
        Transform world = mgr.transform;
        world.position = new Vector3(0, 0, 10);
        Player(world, "ClickAudio", "点击");
        Player(world, "AwardedMarks", "垃圾分类加分");
        Player(world, "Deduction", "垃圾分类扣分");
        Transform display = Host.Ui<RectTransform>(world, "DisplayPoint");
        display.localPosition = new Vector3(0, 3, -2);
        for (int i = 0; i < 6; i++)
        {
            // For i from 0 to 5, the bin's name comes from the enum value's name, and its type is
            // set to that same value.
            TrashCanItem can = Host.Ui<TrashCanItem>(world, (Type)i + "_TrashCan");
            can.trashCanType = (Type)i;
            // Bins are 2 apart: x = 2i - 5 gives -5, -3, -1, 1, 3 and 5, at y -2.
            can.transform.localPosition = new Vector3(2 * i - 5, -2, 0);
            can.gameObject.AddComponent<BoxCollider>();
            can.RubbishAnim = can.gameObject.AddComponent<Animator>();
            Host.Ui<RectTransform>(can.transform, "Arrows").localPosition = Vector3.up;
            can.ScoreChange = Page(can.transform, "ScoreChange");
            Page(can.ScoreChange.transform, "AwardedMarks");
            Page(can.ScoreChange.transform, "Deduction");
        }
        for (int i = 0; i < Items.Length; i++)
        {
            RubbishItem item = Host.Ui<RubbishItem>(world, Items[i].name + "_Rubbish");
            item.RubbishItemName = Items[i].name;
            item.trashCanType = Items[i].type;
            // Items are 1 apart: x = i - 6 runs from -6 to 5, at y 1, above the bins.
            item.transform.localPosition = new Vector3(i - 6, 1, 0);
            // Every item shares one target, DisplayPoint at local (0, 3, -2), which is world (0,
            // 3, 8) under the manager at z 10.
            item.Target = display;
            item.Amplification = Vector3.one * 1.5f;
            item.gameObject.AddComponent<BoxCollider>();
        }

        RectTransform canvas = Host.Canvas("GarbageSortingCanvas");
        Transform ui = Host.Ui<GarbageSortingUIMgr>(canvas, "GarbageSortingUI").transform;
        Page(ui, "page_1_Interact", "page_1_InteractExit");
        Page(ui, "OpeningTip");
        Transform play = Page(ui, "InteractivePage").transform;
        // The count starts at 0/12, matching the twelve entries of Items.
        Text(play, "NumberText", "0/12");
        Text(play, "GradeText", "0");
        Text(play, "CommentText");
        Text(Page(play, "RubbishName").transform, "RubbishNameText");
        Transform correct = Page(play, "Correct").transform;
        for (int i = 1; i <= 4; i++)
        {
            Page(correct, "Correct" + i);
        }
        Text(Page(ui, "GameOver", "GameOverNextStep").transform, "GameOverScoreText");
        Page(ui, "Taxonomy", "TaxonomyExit");
        Victory(ui, "InteractiveEnd");
    }
}
