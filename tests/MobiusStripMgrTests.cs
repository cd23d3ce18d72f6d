/*
 * Plays the Möbius strip game through all three runways. It covers the runway picker, lane changes
 * by arrow key and by tilt, a crash with retry, the gates near the finish, and the stage-clear
 * flow that unlocks each next runway until victory. The ui field holds the game root so Pick and
 * the checks can find controls by name.
 */
using UnityEngine;
using Xunit;
using static Visitor;

public class MobiusStripMgrTests : EngineTest
{
    private Transform ui;

    /// Picks the runway `steps` arrows to the right of the current one and starts it.
    private void Pick(int steps)
    {
        // Each right arrow click moves the picker one runway along; zero steps starts the current
        // runway.
        for (int i = 0; i < steps; i++)
        {
            Click(ui, "RightBut");
        }
        Click(ui, "StartGoBut");
    }

    [Fact]
    public void ThreeRunwaysUnlockInTurnWithLaneChangesSceneryAndACrashRunAgainToVictory()
    {
        App.OpenGame("MobiusStripMgr");
        ui = MobiusStripMgr.Instance.transform;
        Click(ui, "page_1_InteractExit");
        Assert.True(Shown(ui, "page_2_Start") && Shown(ui, "RightBut"));
        Assert.False(Shown(ui, "LeftBut"));
        Pick(1);
        EngineLoop.Run(0.5f);
        // After one step right and half a second, the runway strip is anchored at x = -600.
        Assert.Equal(new Vector2(-600, 0), ((RectTransform)ui.RenvaDexFindChild("Runway")).anchoredPosition);
        Assert.True(Shown(ui, "page_2_Start") && Shown(ui, "LeftBut"));
        // Stepping back and starting opens runway 0 with its first explanation, and runway 1's
        // lock is already hidden.
        Click(ui, "LeftBut");
        Click(ui, "StartGoBut");
        Assert.False(Shown(ui, "page_2_Start"));
        Assert.True(Shown(ui, "page_3_Game") && Shown(ui, "Explain_1") && Shown(ui, "MouseMap_0"));
        Assert.False(ui.RenvaDexFindChild("Runway_1").RenvaDexFindChild("lock").gameObject.activeSelf);

        Click(ui, "OpenGame");
        Transform runway0 = GameObject.Find("PaoDao_0").transform;
        Transform mouse = runway0.RenvaDexFindChild("Mouse");
        // Holding right for 0.5 s moves the mouse one lane right, to local x = 1.
        Input.SetKey(KeyCode.RightArrow, true);
        EngineLoop.Run(0.5f);
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.Equal(Vector3.right, mouse.localPosition);
        // Tilting with y acceleration -0.5 moves it from x = 1 to x = -1.
        Input.acceleration = new Vector3(0, -0.5f, 0);
        EngineLoop.Run(0.5f);
        Assert.Equal(-Vector3.right, mouse.localPosition);
        Input.acceleration = Vector3.zero;

        Assert.False(Shown(ui, "GameFailed"));
        // Left alone, the mouse crashes within 4.5 s more. After that its z stays fixed, so the
        // run has stopped.
        EngineLoop.Run(4.5f);
        Assert.True(Shown(ui, "GameFailed"));
        float z = mouse.position.z;
        EngineLoop.Run(1f);
        Assert.Equal(z, mouse.position.z);
        // Retry puts the mouse back near the start, with z below 0.1.
        Click(ui, "ToChallenge");
        Assert.False(Shown(ui, "GameFailed"));
        Assert.True(mouse.position.z < 0.1f);
        Input.SetKey(KeyCode.RightArrow, true);
        EngineLoop.Run(0.5f);
        Input.SetKey(KeyCode.RightArrow, false);

        // 19.8 s after the retry the start gate is still shown. 0.4 s later it hides and the final
        // gate shows, and stage clear follows within 4 s.
        EngineLoop.Run(19.3f);
        Assert.True(Shown(runway0, "StartMen"));
        EngineLoop.Run(0.4f);
        Assert.False(Shown(runway0, "StartMen"));
        Assert.True(Shown(runway0, "FinalMen"));
        Assert.False(Shown(ui, "StageClear"));
        EngineLoop.Run(4f);
        Assert.True(Shown(ui, "StageClear"));

        // Runways 1 and 2 each sit one step right of the one just cleared. Each removes the
        // previous runway's object, and 24.5 s without any steering input is enough to clear it.
        for (int runway = 1; runway < 3; runway++)
        {
            Click(ui, "StageClearConfirm");
            Assert.True(Shown(ui, "page_2_Start") && TitlePad());
            Pick(1);
            Assert.True(GameObject.Find("PaoDao_" + runway) != null && Shown(ui, "Explain_" + (runway + 1)));
            Assert.Null(GameObject.Find("PaoDao_" + (runway - 1)));
            Click(ui, "OpenGame");
            EngineLoop.Run(24.5f);
            Assert.True(Shown(ui, "StageClear"));
        }
        // Confirming the third stage clear ends the game with the victory page and no title pad.
        Click(ui, "StageClearConfirm");
        Assert.False(TitlePad());
        Assert.True(Shown(ui, "GameVictory"));
    }
}
