/*
 * Walks the GoldenCutMgr scene through its intro pages, the sliding GoldenSectionDisplay, and the
 * Mona Lisa and Venus adjusters, checking where positions and scales stop. Visitor's Click and
 * Press act on named UI children of the manager.
 */
using UnityEngine;
using Xunit;
using static Visitor;

public class GoldenCutMgrTests : EngineTest
{
    [Fact]
    public void PagesThenTheDisplaySlidesAndMonaLisaAndVenusChangeWithinTheirLimits()
    {
        App.OpenGame("GoldenCutMgr");
        Transform ui = Object.FindObjectOfType<GoldenCutMgr>().transform;
        Assert.True(Shown(ui, "page_1_Interact"));
        Click(ui, "page_1_InteractExit");
        Assert.False(Shown(ui, "page_1_Interact"));
        Assert.True(Shown(ui, "page_2_Select") && Shown(ui, "JieShao"));
        Click(ui, "JieShaoExit");
        Assert.False(Shown(ui, "JieShao"));
        Assert.True(Shown(ui, "FangZi") && TitlePad());

        RectTransform target = Object.FindObjectOfType<GoldenSectionDisplay>().Traget;
        float[] xs = new float[6];
        // Each name is clicked twice per round, yet every round moves the target exactly 200, so
        // the second click of a pair adds nothing. From 0, two left rounds reach 400, where
        // LeftBut hides, and four right rounds walk down to -400, where RightBut hides.
        string[] presses = { "LeftBut", "LeftBut", "RightBut", "RightBut", "RightBut", "RightBut" };
        for (int i = 0; i < presses.Length; i++)
        {
            Click(ui, presses[i]);
            Click(ui, presses[i]);
            EngineLoop.Run(0.5f);
            xs[i] = target.localPosition.x;
            Assert.Equal(i != 1, Shown(ui, "LeftBut"));
            Assert.Equal(i != 5, Shown(ui, "RightBut"));
        }
        Assert.Equal(new float[] { 200, 400, 200, 0, -200, -400 }, xs);

        Assert.False(Shown(ui, "page_3_MengNaLiSha_JiXu_But"));
        MengNaLiShaMgr mona = Object.FindObjectOfType<MengNaLiShaMgr>();
        int fired = 0;
        mona.ChuFaGuo_Event.AddListener(() => fired++);
        // Six NaoDai_LeftMove presses leave NaoDai's z at 0.002 and XiongBu's at 0.001, and the
        // continue button stays hidden.
        for (int i = 0; i < 6; i++)
        {
            Press(ui, "NaoDai_LeftMove");
        }
        Assert.Equal(0.002f, mona.NaoDai.localPosition.z, 6);
        Assert.Equal(0.001f, mona.XiongBu.localPosition.z, 6);
        Assert.False(Shown(ui, "page_3_MengNaLiSha_JiXu_But"));
        // Fifteen FangDa presses stop NaoDai's y scale at 1.1. One SuoXiao and one
        // NaoDai_RightMove, which takes z to 0.0015, then fire ChuFaGuo_Event once and leave the
        // continue button pressable.
        for (int i = 0; i < 15; i++)
        {
            Press(ui, "FangDa");
        }
        Assert.Equal(1.1f, mona.NaoDai.localScale.y, 5);
        Press(ui, "SuoXiao");
        Press(ui, "NaoDai_RightMove");
        Assert.Equal(1, fired);
        Assert.Equal(0.0015f, mona.NaoDai.localPosition.z, 6);
        Press(ui, "page_3_MengNaLiSha_JiXu_But");
        Assert.False(TitlePad());
        // Disabling and re-enabling the MengNaLiShaMgr object puts NaoDai back at zero position
        // and unit scale.
        mona.gameObject.SetActive(false);
        mona.gameObject.SetActive(true);
        Assert.Equal(Vector3.zero, mona.NaoDai.localPosition);
        Assert.Equal(Vector3.one, mona.NaoDai.localScale);

        WeiNaSiMgr venus = Object.FindObjectOfType<WeiNaSiMgr>();
        // Forty-five LaChang presses stop ShanBanShen's y at 0.02, and forty-five SuoDuan presses
        // bring it back to 0.
        for (int i = 0; i < 45; i++)
        {
            Press(ui, "LaChang");
        }
        Assert.Equal(0.02f, venus.ShanBanShen.localPosition.y, 6);
        for (int i = 0; i < 45; i++)
        {
            Press(ui, "SuoDuan");
        }
        Assert.Equal(0f, venus.ShanBanShen.localPosition.y, 6);
    }
}
