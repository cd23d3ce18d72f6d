/*
 * Plays the windmill mini-game through its UI objects, found by name. Lesson walks the tutorial up
 * to the watering phase and leaves _game set. Each test then uses Blow to hold the wind button for
 * a given number of simulated seconds, and reads the wind bar's height through Bar.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Visitor;

public class AroundTheWindmillMgrTests : EngineTest
{
    /// <summary>
    /// Set by Lesson; the Visitor helpers Find, Press and Shown look up objects under it by name.
    /// </summary>
    private AroundTheWindmillMgr _game;

    /// Holds the wind button down for that long.
    private void Blow(float seconds)
    {
        // Down and up events go straight to the EventTrigger, so the hold lasts exactly the
        // simulated time between them.
        EventTrigger button = Find(_game, "WindPowerBut").GetComponent<EventTrigger>();
        button.OnPointerDown(new PointerEventData());
        EngineLoop.Run(seconds);
        button.OnPointerUp(new PointerEventData());
    }

    /// <summary>
    /// Height in pixels of the wind bar. The asserts fix it at 30 at rest and 30 + 652 × fill: 2 s
    /// of wind gives fill 0.2, so 30 + 130.4 = 160.4.
    /// </summary>
    private float Bar => ((RectTransform)Find(_game, "FengLiTiao")).sizeDelta.y;

    /// The lesson up to the watering: the tips, wind before the repair, the gear check, the repair.
    private void Lesson()
    {
        App.OpenGame("AroundTheWindmillMgr");
        _game = Object.FindObjectOfType<AroundTheWindmillMgr>();
        Press(_game, "page_1_InteractExit");
        Assert.True(Shown(_game, "page_2") && Shown(_game, "TiShi_1"));
        Press(_game, "TiShi_1_Exit");
        // Before the repair, 2 s of wind gives fill 0.2 and sets the windmill animator's speed to
        // 0.15.
        Blow(2f);
        Assert.Equal(0.2f, Find(_game, "FengLiQuan").GetComponent<Image>().fillAmount, 2);
        Assert.Equal(30 + 652 * 0.2f, Bar, 0);
        Assert.Equal(0.15f, Object.FindObjectOfType<FengCheMgr>().GetComponent<Animator>().speed, 2);
        Press(_game, "WindPowerBut");
        Assert.False(Shown(_game, "WindPowerBut"));
        Press(_game, "TiShi_2_Exit");
        Press(_game, "ChiLun_1");
        Assert.False(Find(_game, "ChiLun_2").GetComponent<Button>().interactable);
        Press(_game, "TiShi_3_Exit");
        // After the gear check the bar is back at its 30-pixel base.
        Assert.Equal(30, Bar);
        Assert.True(Shown(_game, "ChiLunSuiHuai"));
        Press(_game, "FixTheWindmillBut");
        Assert.True(Shown(_game, "new gear") && !Shown(_game, "Broken gear") && Shown(_game, "FixTheWindmillPlane"));
        Press(_game, "FixTheWindmillPlane_Exit");
        Press(_game, "TiShi_4_Exit");
        Press(_game, "SucceedPlane_Exit");
        Assert.False(Shown(_game, "SucceedPlane"));
        Assert.True(Shown(_game, "SmallMapMgr") && Shown(_game, "WindPowerBut") && Shown(_game, "WindPowerPlane"));
    }

    [Fact]
    public void LessonThenWindInTheBandWatersTheMapStageByStageToVictory()
    {
        Lesson();
        // 4 s of wind in the watering phase starts the map stages, which then advance on their own
        // to Map_3. Another 2 s of wind reaches Map_4, and victory follows 2 s later.
        Blow(4f);
        Assert.True(Shown(_game, "TuDiBianHua") && Shown(_game, "Map_1") && !Shown(_game, "Map_2"));
        Assert.Contains("风车流水", Playing());
        EngineLoop.Run(4f);
        Assert.True(Shown(_game, "Map_3") && !Shown(_game, "Map_4"));
        Blow(2f);
        Assert.True(Shown(_game, "Map_4"));
        Assert.False(Shown(_game, "GameVictory"));
        EngineLoop.Run(2f);
        Assert.True(Shown(_game, "GameVictory"));
        Assert.False(Object.FindObjectOfType<MainPad>().TitlePad.activeSelf);
    }

    [Fact]
    public void TooMuchWindFailsAndClearsTheMapUntilTheRetry()
    {
        Lesson();
        Blow(4f);
        Assert.True(Shown(_game, "Map_1"));
        // Another 3 s of wind ends in failure: the map is cleared and the bar stays frozen while
        // the failure plane is open.
        Blow(3f);
        Assert.True(Shown(_game, "FailurePlane") && Shown(_game, "ShuiQi"));
        Assert.False(Shown(_game, "Map_1"));
        float frozen = Bar;
        EngineLoop.Run(1f);
        Assert.Equal(frozen, Bar);

        Press(_game, "FailurePlane_Exit");
        Assert.False(Shown(_game, "FailurePlane"));
        // Closing the failure plane resets the bar to 30, so the watering can start over.
        Assert.Equal(30, Bar);
        Blow(4f);
        Assert.True(Shown(_game, "Map_1"));
    }
}
