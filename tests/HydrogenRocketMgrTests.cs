/*
 * Walks the hydrogen rocket game from its intro page to victory and a restart, driving it only
 * through named UI clicks and simulated time. Clicks and visibility checks come from the
 * statically imported Visitor helpers. Each EngineLoop.Run advances time so that timed steps in
 * the game can be checked just before and just after they fire.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Visitor;

public class HydrogenRocketMgrTests : EngineTest
{
    [Fact]
    public void StructurePagesUpToStartThenTheEngineRunsAndTheRocketLaunchesToVictory()
    {
        App.OpenGame("HydrogenRocketMgr");
        HydrogenRocketMgr mgr = Object.FindObjectOfType<HydrogenRocketMgr>();
        Transform ui = mgr.transform;
        Click(ui, "page_1_InteractExit");
        Assert.False(Shown(ui, "page_1_Interact"));
        Assert.True(Shown(ui, "page_Structure") && Shown(ui, "UnderstandStructure_But") && Shown(ui, "YuanLiZhanShi"));
        Click(ui, "UnderstandStructure_But");
        Assert.False(Shown(ui, "UnderstandStructure_But"));
        for (int page = 0; page < 4; page++)
        {
            // Exactly one structure picture and its text must be shown per page: filtering indices
            // 0 to 3 must leave only the current page.
            Assert.Equal(new[] { page }, Enumerable.Range(0, 4).Where(i => Shown(ui, "Structure_" + i) && Shown(ui, "Structure_Text_" + i)));
            // On the last page the button label switches from next step to starting the engine.
            Assert.Equal(page == 3 ? "启动运行" : "下一步", ui.RenvaDexTextMeshProFindChild("Structure_NextStep_But_Text").text);
            Click(ui, "Structure_NextStep_But");
        }
        // The fourth click starts the engine, and the short run lets the page change and the
        // engine sound start.
        EngineLoop.Run(0.2f);
        Assert.False(Shown(ui, "Structure_Introduce") || Shown(ui, "Structure_NextStep_But") || Shown(ui, "YuanLiZhanShi"));
        Assert.Contains("QingQiFaDongJiAudio", Visitor.Playing());

        Click(ui, "QiangWang_Rocket_But");
        EngineLoop.Run(0.2f);
        Assert.DoesNotContain("QingQiFaDongJiAudio", Visitor.Playing());
        Assert.False(Shown(ui, "page_Structure"));
        Assert.True(Shown(ui, "page_Rocket") && mgr.HuoJianFaShe.gameObject.activeInHierarchy);

        Click(ui, "Rocket_But");
        Assert.False(ui.RenvaDexButtonFindChild("Rocket_But").interactable);
        // 3.3 s after the launch click the rocket component is still off, and at 3.6 s it is on,
        // so the launch delay lies between those times.
        EngineLoop.Run(3.3f);
        Assert.False(mgr.HuoJianFaShe.enabled);
        EngineLoop.Run(0.3f);
        Assert.Contains("FaSheAudio", Visitor.Playing());
        Assert.True(mgr.HuoJianFaShe.enabled && Shown(mgr.HuoJianFaShe.transform, "tuowei_ps") && Shown(mgr.HuoJianFaShe.transform, "penqi_ps"));
        Assert.False(Shown(ui, "page_Rocket"));
        // At 3.6 + 23.8 = 27.4 s the title pad is still up and victory is hidden. 0.2 s later they
        // swap, which pins the victory moment to that window.
        EngineLoop.Run(23.8f);
        Assert.True(TitlePad());
        Assert.False(Shown(ui, "GameVictory"));
        EngineLoop.Run(0.2f);
        Assert.False(TitlePad());
        Assert.True(Shown(ui, "GameVictory"));

        Click(ui, "InteractiveEndTryAgain");
        Assert.True(TitlePad());
        // Try again brings the title pad back. After 3 s a new manager instance has replaced the
        // old one and shows the intro page again.
        EngineLoop.Run(3f);
        Assert.NotEqual(mgr, HydrogenRocketMgr.Instance);
        Assert.True(Shown(HydrogenRocketMgr.Instance.transform, "page_1_Interact"));
    }
}
