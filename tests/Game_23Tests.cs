/*
 * Plays Game_23, reached either through the choose-game signal from AR_23 or by opening it
 * directly. Each of the three transport buttons runs a timed count of hours with its own speed
 * text. Once all three have run, NextBg appears and leads to LookTool, whose FinishBtn hides the
 * title pad.
 */
using DragonBones;
using Supyrb;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class Game_23Tests : EngineTest
{
    [Fact]
    public void EachTransportCountsItsHoursAndAllThreeOpenTheNextPage()
    {
        App.Start("AR_23");
        Signals.Get<ChooseGameSignal>().Dispatch(23);
        EngineLoop.Run(3f);
        Assert.Equal("Game_23", SceneManager.GetActiveScene().name);
        Game23Main game = Object.FindObjectOfType<Game23Main>();
        Assert.Equal(Vector3.one, game.FirstShow.localScale);
        Visitor.Press(game.FirstShow, "StartBtn");
        Assert.False(game.FirstShow.gameObject.activeSelf);

        Visitor.Press(game.ThredBG, "qicheBtn");
        // After qicheBtn, 7.5 s gives a half-full bar at 12 hours and 80 km/h; by 15.5 s it shows
        // 25 hours.
        EngineLoop.Run(7.5f);
        Assert.Equal("12Hours", game.Needtimes.text);
        Assert.Equal(0.5f, game.JinDu.fillAmount, 2);
        Assert.Equal("80km/h", game.Speed.text);
        Assert.True(game.ToolGroup[0].gameObject.activeSelf);
        EngineLoop.Run(8f);
        Assert.Equal("25Hours", game.Needtimes.text);

        // huocheBtn hides the first tool group and plays "huoche"; 9 s later it shows 17 hours,
        // and NextBg stays hidden until the third run.
        Visitor.Press(game.ThredBG, "huocheBtn");
        EngineLoop.Run(0.1f);
        Assert.Equal("120km/h", game.Speed.text);
        Assert.False(game.ToolGroup[0].gameObject.activeSelf);
        Assert.Equal("huoche", game.ToolGroup[1].GetComponent<UnityArmatureComponent>().animation.lastAnimationState.name);
        EngineLoop.Run(9f);
        Assert.Equal("17Hours", game.Needtimes.text);
        Assert.False(game.NextBg.activeSelf);

        // gaotieBtn shows 350 km/h and reaches 6 hours in 6 s, after which NextBg appears.
        Visitor.Press(game.ThredBG, "gaotieBtn");
        EngineLoop.Run(0.1f);
        Assert.Equal("350km/h", game.Speed.text);
        Assert.Equal("gaotie", game.ToolGroup[2].GetComponent<UnityArmatureComponent>().animation.lastAnimationState.name);
        EngineLoop.Run(6f);
        Assert.Equal("6Hours", game.Needtimes.text);
        Assert.True(game.NextBg.activeSelf);

        Visitor.Press(game.ThredBG, "NextBg");
        // LookTool fades to full alpha within 1.1 s and ThredBG is hidden.
        EngineLoop.Run(1.1f);
        Assert.Equal(1, game.LookTool.GetComponent<CanvasGroup>().alpha);
        Assert.False(game.ThredBG.gameObject.activeSelf);
        Visitor.Press(game.LookTool, "FinishBtn");
        Assert.False(Visitor.TitlePad());
    }

    [Fact]
    public void ChoosingTheTrainMidwayThroughTheCarsRunStopsTheCarsCount()
    {
        App.OpenGame("Game_23");
        Game23Main game = Object.FindObjectOfType<Game23Main>();

        Visitor.Press(game.ThredBG, "qicheBtn");
        EngineLoop.Run(3f);
        // Switching to huocheBtn 3 s into the qicheBtn run ends with huocheBtn's 17 hours, a full
        // bar and 120 km/h, so the unfinished first count does not overwrite them.
        Visitor.Press(game.ThredBG, "huocheBtn");
        EngineLoop.Run(10f);
        Assert.Equal("17Hours", game.Needtimes.text);
        Assert.Equal(1, game.JinDu.fillAmount);
        Assert.Equal("120km/h", game.Speed.text);
    }
}
