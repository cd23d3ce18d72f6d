/*
 * Builds the deep sea dive on one canvas under a DeepInsideMgr: fourteen dive levels, an intro
 * page for each level, and five animals placed at their levels with info panels and markers. The
 * Animals table gives each animal's level index, name and marker, and the first loop must fill
 * every level before the second loop writes the animals into them.
 */
using RenvaDex.Game;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The deep sea dive: fourteen levels of 250 m, five animals at their depths with their panels and
/// markers, the finish panel with the judge button.
/// </summary>
public static class DeepInsideMgrScene
{
    /// <summary>
    /// level is an index into the fourteen-entry level array, so every value must stay between 0
    /// and 13.
    /// </summary>
    private static readonly (int level, string name, string marker)[] Animals =
    {
        (1, "蓝鲸", "MoXiangJing_Show"), (2, "帝企鹅", "QiEr_Show"), (5, "欧氏尖吻鲛", "OShi_Show"),
        (6, "独角鲸", "DuJiaoJing_Show"), (12, "玻璃章鱼", "BoLiZhangYu_Show"),
    };

    public static void Build()
    {
        RectTransform canvas = Host.Canvas("DeepInsideCanvas");
        DeepInsideMgr mgr = Host.Ui<DeepInsideMgr>(canvas, "DeepInside");
        Transform root = mgr.transform;
        Player(root, "buttonAudio", "点击");
        mgr.TargetCamera = Host.Ui<RectTransform>(root, "TargetCamera");
        mgr.SubmarineDive = Host.Ui<Animator>(root, "SubmarineDive").transform;
        ShowHide page = Page(root, "page_1_Interact", "page_1_InteractExit");
        // Passing true includes inactive children, so the button is found even while the page is
        // hidden.
        Button dive = page.GetComponentInChildren<Button>(true);
        dive.onClick.AddListener(page.Hide);
        // Listeners run in order: the page hides, then the dive starts.
        dive.onClick.AddListener(() => mgr.SetIsCameraDive(true));
        Text(root, "SeaDeep", "0m");
        Host.Ui<RectTransform>(root, "JinDu_Tiao").sizeDelta = new Vector2(10, 8);
        Transform intro = Page(root, "MarineFishIntroduce").transform;
        Page(intro, "MarineFishIntroduce_Bg");
        Transform markers = Host.Ui<RectTransform>(root, "Markers");
        mgr.SubmarineDiveDataArr = new DeepInsideMgr.SubmarineDiveData[14];
        mgr.MarineFishTans = new Transform[Animals.Length];
        for (int i = 0; i < 14; i++)
        {
            // Level i is 250 * i meters deep and 10 * i units lower: level 0 is at 0 m, and level
            // 13 is at 3250 m and y = -130.
            mgr.SubmarineDiveDataArr[i] = new DeepInsideMgr.SubmarineDiveData
            {
                DeepV = 250 * i, CameraPos = new Vector3(0, -10 * i, -10), SubmarinePos = new Vector3(0, -10 * i, 0),
                showHide = Page(intro, "Level_" + i), MarineFish = new Transform[0],
            };
        }
        for (int i = 0; i < Animals.Length; i++)
        {
            DeepInsideMgr.SubmarineDiveData level = mgr.SubmarineDiveDataArr[Animals[i].level];
            level.MarineFishName = Animals[i].name;
            level.MarineFish = new[] { mgr.MarineFishTans[i] = Host.Ui<RectTransform>(intro, Animals[i].name + "_Info") };
            Page(markers, Animals[i].marker);
            MarineFishItem fish = Host.Ui<MarineFishItem>(root, Animals[i].name);
            fish.MaringFishName = Animals[i].name;
            // Each animal sits 5 units to the right of its level's submarine, so the level 1
            // animal lands at (5, -10, 0).
            fish.transform.localPosition = level.SubmarinePos + Vector3.right * 5;
        }
        Page(root, "WanCheng_Plane", "JudgeExit");
        Page(root, "JudgeTiShi");
        Victory(root);
    }
}
