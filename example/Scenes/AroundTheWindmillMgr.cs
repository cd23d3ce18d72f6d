/*
 * Builds the windmill lesson on one canvas under an AroundTheWindmillMgr: two looping sounds, the
 * pages and tips created in the order the lesson shows them, the wind button and wind bar, the
 * windmill check, the small map and the end panels. The wind button reports press and release to
 * the manager, which holds whether wind is blowing. The failure panel's button both hides the
 * panel and calls the manager's ChiFengStart.
 */
using RenvaDex.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The windmill lesson: the pages and tips in flow order, the wind button held to blow, the wind
/// bar, the windmill with its gears, the small map watered stage by stage.
/// </summary>
public static class AroundTheWindmillMgrScene
{
    public static void Build()
    {
        RectTransform canvas = Host.Canvas("AroundTheWindmillCanvas");
        AroundTheWindmillMgr mgr = Host.Ui<AroundTheWindmillMgr>(canvas, "AroundTheWindmill");
        Transform root = mgr.transform;
        // Both players loop and are set to playOnEnable.
        Player(root, "windAudio", "风车风声", loop: true).playOnEnable = true;
        Player(root, "flowAudio", "风车流水", loop: true).playOnEnable = true;
        mgr.TuDiBianHua = Page(root, "TuDiBianHua");
        Host.Ui<RectTransform>(root, "ShuiQi");
        mgr.particleSystems = new[] { Host.Ui<ParticleSystem>(root, "ShuiLiu") };

        Page(root, "page_1_Interact", "page_1_InteractExit");
        Page(root, "page_2");
        Page(root, "TiShi");
        Page(root, "TiShi_1", "TiShi_1_Exit");
        Button wind = PageButton(root, "WindPowerBut");
        // Wind blows only while the button is held: pointer down calls SetIsChuiFeng(true), and
        // pointer up calls it with false.
        On(wind.gameObject, EventTriggerType.PointerDown, () => mgr.SetIsChuiFeng(true));
        On(wind.gameObject, EventTriggerType.PointerUp, () => mgr.SetIsChuiFeng(false));
        Transform bar = Page(root, "WindPowerPlane").transform;
        Host.Ui<Image>(bar, "FengLiQuan");
        Host.Ui<RectTransform>(bar, "FengLiTiao").sizeDelta = new Vector2(40, 30);
        Page(root, "TiShi_2", "TiShi_2_Exit");
        Transform check = Page(root, "FixTheWindmill").transform;
        Page(check, "ChiLunJianCha");
        // Three buttons, ChiLun_1 to ChiLun_3, created under FixTheWindmill.
        for (int i = 1; i <= 3; i++)
        {
            PageButton(check, "ChiLun_" + i);
        }
        Page(root, "TiShi_3", "TiShi_3_Exit");
        Page(root, "ChiLunSuiHuai");
        PageButton(root, "FixTheWindmillBut");
        Page(root, "FixTheWindmillPlane", "FixTheWindmillPlane_Exit");
        Page(root, "TiShi_4", "TiShi_4_Exit");
        ShowHide succeed = Page(root, "SucceedPlane");
        Host.Ui<Button>(succeed.transform, "SucceedPlane_Exit").onClick.AddListener(succeed.Hide);
        ShowHide map = Page(root, "SmallMapMgr");
        SmallMapMgr small = map.gameObject.AddComponent<SmallMapMgr>();
        small.Maps = new ShowHide[4];
        for (int i = 0; i < 4; i++)
        {
            // Maps[i] is named Map_(i + 1), so index 0 is Map_1 and index 3 is Map_4.
            small.Maps[i] = Page(map.transform, "Map_" + (i + 1));
        }
        Victory(root);
        ShowHide failure = Page(root, "FailurePlane");
        Button retry = Host.Ui<Button>(failure.transform, "FailurePlane_Exit");
        // Listeners run in the order they were added: the failure panel hides first, then
        // ChiFengStart is called.
        retry.onClick.AddListener(failure.Hide);
        retry.onClick.AddListener(mgr.ChiFengStart);

        Transform windmill = Host.Ui<FengCheMgr>(root, "FengChe").transform;
        windmill.gameObject.AddComponent<Animator>();
        // The new gear starts inactive, while the broken gear stays active.
        Host.Ui<RectTransform>(windmill, "new gear").gameObject.SetActive(false);
        Host.Ui<RectTransform>(windmill, "Broken gear");
    }
}
