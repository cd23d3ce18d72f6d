/*
 * Plays the Tiangong minigame through its UI. After the intro, the game opens; the craft is flown
 * with Space taps and booster packs, left to crash, restarted and flown through the full 30-second
 * countdown to the theory page and victory. A second test checks that every Space tap lights the
 * thruster even at 120 frames a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Visitor;

public class TiangongSpaceStationMgrTests : EngineTest
{
    /// Keeps the craft up for that long, pressing Space whenever it sinks below -1.
    private static void Fly(Transform craft, float seconds)
    {
        // Makes seconds × 2 half-second cycles. Each is a 0.02 s step, with Space held only when
        // the craft is below −1, then 0.48 s with Space released; 30.5 s gives 61 cycles.
        for (int i = 0; i < Mathf.RoundToInt(seconds * 2); i++)
        {
            Input.SetKey(KeyCode.Space, craft.localPosition.y < -1f);
            EngineLoop.Step(0.02f);
            Input.SetKey(KeyCode.Space, false);
            EngineLoop.Run(0.48f);
        }
    }

    [Fact]
    public void AfterTheIntroTheCraftFliesTheCountdownWithBoostsAndACrashRestartThenTheTheoryAndVictory()
    {
        App.OpenGame("TiangongSpaceStationMgr");
        TiangongSpaceStationMgr mgr = TiangongSpaceStationMgr.instance;
        Transform ui = mgr.transform;
        TianGongHaoMgr craft = TianGongHaoMgr.Instance;
        Transform satellite = craft.Satellite;
        // Fifteen seconds let the intro play before its exit button is clicked.
        EngineLoop.Run(15f);
        Click(ui, "page_1_InteractExit");
        Assert.False(Shown(ui, "page_1_Interact"));
        Click(ui, "page_2_OpenGame");
        Assert.False(Shown(ui, "page_2_OpenGame"));
        Assert.True(Shown(ui, "page_2_Game") && craft.TianGongHao_Anim.GetBool("Open"));
        Assert.Equal("00:30", mgr.CountDown.text);

        EngineLoop.Run(1f);
        Assert.Equal("00:29", mgr.CountDown.text);
        // With no input for a second, the satellite sinks to −0.5 and tilts 5 degrees. After a tap
        // it tilts to 340 and drops no more than 0.05 over 0.55 s; by then the flame is out.
        Assert.Equal(-0.5f, satellite.localPosition.y, 1);
        Assert.Equal(5f, satellite.localEulerAngles.z, 0);
        Input.SetKey(KeyCode.Space, true);
        EngineLoop.Step(0.02f);
        Input.SetKey(KeyCode.Space, false);
        float y = craft.SatelliteY;
        Assert.True(Shown(craft.transform, "TianGongHao_Penhuo"));
        EngineLoop.Run(0.55f);
        Assert.InRange(satellite.localPosition.y, y - 0.05f, y);
        Assert.Equal(340f, satellite.localEulerAngles.z, 0);
        Assert.False(Shown(craft.transform, "TianGongHao_Penhuo"));

        Press(ui, "BoosterPacksBut_Imgae");
        Press(ui, "BoosterPacksBut_Imgae");
        // After two presses, only slot 1 of the four is shown. The booster effect lasts about a
        // second, with the flame and JiaSuAudio.
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, 4).Where(i => mgr.BoosterPacks[i].gameObject.activeSelf));
        Assert.True(mgr.BoosterPack.gameObject.activeSelf);
        EngineLoop.Run(1.05f);
        Assert.False(mgr.BoosterPack.gameObject.activeSelf);
        Assert.True(Shown(craft.transform, "TianGongHao_Penhuo"));
        Assert.Contains("JiaSuAudio", Visitor.Playing());

        EngineLoop.Run(5f);
        // Left alone, the craft raises Caution after 5 s, which then hides; GameFail shows 3 s
        // later. The satellite is back at zero, slot 0 is shown again, and the countdown stays
        // frozen while failed.
        Assert.True(Shown(ui, "Caution"));
        EngineLoop.Run(4.5f);
        Assert.False(Shown(ui, "Caution") || Shown(ui, "GameFail"));
        EngineLoop.Run(3f);
        Assert.True(Shown(ui, "GameFail"));
        Assert.Equal(Vector3.zero, satellite.localPosition);
        Assert.Equal(new[] { 0 }, Enumerable.Range(0, 4).Where(i => mgr.BoosterPacks[i].gameObject.activeSelf));
        string left = mgr.CountDown.text;
        EngineLoop.Run(2f);
        Assert.Equal(left, mgr.CountDown.text);
        Assert.Equal(Vector3.zero, satellite.localPosition);

        Click(ui, "GameFail_But");
        Assert.False(Shown(ui, "GameFail"));
        // The restart resets the countdown to 00:30. Flying 30.5 s brings it to 00:00; the
        // satellite then holds still, and 1.2 s later the game page gives way to the theory page.
        Assert.Equal("00:30", mgr.CountDown.text);
        Fly(satellite, 30.5f);
        Assert.Equal("00:00", mgr.CountDown.text);
        Assert.False(Shown(ui, "page_Theory"));
        y = satellite.localPosition.y;
        EngineLoop.Run(1.2f);
        Assert.Equal(y, satellite.localPosition.y);
        Assert.False(Shown(ui, "page_2_Game"));
        Assert.True(Shown(ui, "page_Theory"));
        Click(ui, "page_Theory_But");
        Assert.False(Shown(ui, "page_Theory"));
        Assert.True(Shown(ui, "GameVictory"));
    }

    [Fact]
    public void EachTapOfSpaceBoostsAlsoOnFramesWithoutAPhysicsStep()
    {
        App.OpenGame("TiangongSpaceStationMgr");
        Transform ui = TiangongSpaceStationMgr.instance.transform;
        Transform craft = TianGongHaoMgr.Instance.transform;
        Click(ui, "page_1_InteractExit");
        Click(ui, "page_2_OpenGame");
        // At 120 frames a second, physics steps at 50 a second fall on fewer than half the frames.
        for (int tap = 0; tap < 4; tap++)
        {
            Input.SetKey(KeyCode.Space, true);
            EngineLoop.Step(1f / 120f);
            Input.SetKey(KeyCode.Space, false);
            Assert.True(Shown(craft, "TianGongHao_Penhuo"), "tap " + tap);
            // 65 frames at 1/120 s is about 0.54 s, and the flame must be out by then before the
            // next tap.
            for (int frame = 0; frame < 65; frame++)
            {
                EngineLoop.Step(1f / 120f);
            }
            Assert.False(Shown(craft, "TianGongHao_Penhuo"));
        }
    }
}
