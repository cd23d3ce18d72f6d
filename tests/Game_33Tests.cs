/*
 * Plays the Game_33 railway-switch game from its title through a scripted demo and five levels,
 * tapping switch squares, signal lights and pop-up buttons at fixed simulated times. It checks the
 * level-pass, failure and end panels. ToLevel1 is the shared setup: it dismisses the title and
 * pop-up, waits out the demo and passes its panel. Pass checks that the play field is hidden and
 * the numbered tip panel is shown at full scale, taps that panel's first child, and waits for the
 * tip to shrink to zero. Trains keep moving during every Run, so each tap depends on the waits
 * before it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENRARO;

public class Game_33Tests : EngineTest
{
    private Game_33_Contro game;

    /// Taps each switch, light or button in turn.
    private static void Tap(params Component[] parts)
    {
        // A light's clickable button is its third child, so lights are tapped through GetChild(2),
        // while other parts are tapped on their own transform. Passing several parts taps them in
        // the given order.
        foreach (Component part in parts)
        {
            (part is Game_33_LightBtn ? part.transform.GetChild(2) : part.transform).GetComponent<Button>().onClick.Invoke();
        }
    }

    /// The level-pass pop-up's button on panel n: the pop-up closes and the next level counts down.
    private void Pass(int panel)
    {
        Assert.False(game.gameFeild.gameObject.activeSelf);
        Assert.Equal(Vector3.one, Game_33_LevelTipCtr.Instance.transform.localScale);
        Assert.True(Game_33_LevelTipCtr.Instance.transform.GetChild(panel).gameObject.activeSelf);
        Tap(Game_33_LevelTipCtr.Instance.transform.GetChild(panel).GetChild(0));
        EngineLoop.Run(0.5f);
        Assert.Equal(Vector3.zero, Game_33_LevelTipCtr.Instance.transform.localScale);
    }

    /// The title, the pop-up and the scripted demo, then on to level 1.
    private void ToLevel1()
    {
        App.OpenGame("Game_33");
        game = Game_33_Contro.Instance;
        // The title's last child starts the game, and 0.6 s later the pop-up title has scaled
        // fully in.
        Tap(game.title.GetChild(game.title.childCount - 1));
        EngineLoop.Run(0.6f);
        Assert.Equal(Vector3.one, Game_33_PopTitle.Instance.transform.localScale);
        // Six seconds after exit, the demo has lit its first display light and shows the square
        // tip, the hand and its first hint. Two seconds later the demo has thrown switch g1
        // itself, and sixteen more bring the closing hint and pass panel 0.
        Tap(Game_33_PopTitle.Instance.exit);
        EngineLoop.Run(6f);
        Assert.True(game.displayLight.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(game.displaySquareTip.gameObject.activeSelf && game.hand.gameObject.activeSelf);
        Assert.StartsWith("点击变轨区域", game.displayTip.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);
        EngineLoop.Run(2f);
        Assert.True(Display_RailCtr.Instance.g1.enabled);
        EngineLoop.Run(16f);
        Assert.StartsWith("注意", game.displayTip.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);
        Pass(0);
        // Passing panel 0 hides the demo's tip area and shows the level timer.
        Assert.False(game.displayTip.parent.gameObject.activeSelf);
        Assert.True(game.time.gameObject.activeSelf);
    }

    [Fact]
    public void TheDemoThenFiveLevelsPlayedRightEndTheGame()
    {
        ToLevel1();
        // Before play, every auto-hiding train in levels 1 to 5, including inactive children, is
        // inactive.
        Assert.All(new[] { 1, 2, 3, 4, 5 }, i => Assert.All(game.levelScenes[i].GetComponentsInChildren<Game_33_TweenTrain>(true).Where(t => t.autoHide), t => Assert.False(t.gameObject.activeSelf)));
        Game_33_SquareTip[] points = game.level_1_SquareTip;
        // Tapping both level-1 squares enables switches g1 and g4 and shows the first square's
        // second child. Each level then follows the same pattern: taps, a wait while trains run, a
        // second set of taps, and the pass panel numbered after the level.
        Tap(points[0], points[1]);
        Assert.True(Level_1_RailCtr.Instance.g1.enabled && Level_1_RailCtr.Instance.g4.enabled);
        Assert.True(points[0].transform.GetChild(1).gameObject.activeSelf);
        EngineLoop.Run(10.5f);
        Tap(points[0], points[1]);
        EngineLoop.Run(7.5f);
        Pass(1);

        points = game.level_2_SquareTip;
        Tap(game.level_2_Light, points[0], points[1]);
        EngineLoop.Run(10.5f);
        Tap(points[0], points[1], game.level_2_Light);
        EngineLoop.Run(3f);
        Pass(2);

        points = game.level_3_SquareTip;
        Tap(game.level_3_Light, points[0], points[1]);
        EngineLoop.Run(11.5f);
        Tap(points[0], points[1], game.level_3_Light);
        EngineLoop.Run(11.5f);
        Pass(3);

        points = game.level_4_SquareTip;
        Tap(game.level_4_Light, points[0], points[1]);
        EngineLoop.Run(10.5f);
        Tap(points[0], points[1], game.level_4_Light);
        EngineLoop.Run(7f);
        Pass(4);

        points = game.level_5_SquareTip;
        // Level 5 takes three rounds of taps across its three squares. After it, the end panel is
        // at full scale instead of a pass panel.
        Tap(game.level_5_Light, points[1]);
        EngineLoop.Run(6.5f);
        Tap(points[1], points[2]);
        EngineLoop.Run(5f);
        Tap(points[2], points[0], game.level_5_Light);
        EngineLoop.Run(8f);
        Assert.Equal(Vector3.one, Game_End.Instance.transform.localScale);
        Assert.False(game.gameFeild.gameObject.activeSelf);
    }

    [Fact]
    public void AfterALossInLevel2TheOtherTrainStopsCountingAndResetJoinsTheLightOnce()
    {
        ToLevel1();
        // Passing the whole array taps every level-1 square.
        Tap(game.level_1_SquareTip);
        EngineLoop.Run(10.5f);
        Tap(game.level_1_SquareTip);
        EngineLoop.Run(7.5f);
        Pass(1);

        // Red meets its first switch straight and fails; green then reaches the green light.
        EngineLoop.Run(4.6f);
        Assert.True(game.gameFeild.gameObject.activeSelf);
        // 1.1 s later, the fail panel, the play field's first child, has scaled fully in.
        EngineLoop.Run(1.1f);
        Assert.Equal(Vector3.one, game.gameFeild.GetChild(0).localScale);

        // Messages are collected only from here on, so the check sees just what the reset and the
        // light tap log. Exactly one message starting with lg: is logged, and it names Red.
        var log = new System.Collections.Generic.List<string>();
        Application.logMessageReceived += (message, stack, type) => log.Add(message);
        // The fail panel's second child is the reset button.
        Tap(game.gameFeild.GetChild(0).GetChild(1));
        Tap(game.level_2_Light);
        Assert.Equal(new[] { "lg:Red" }, log.Where(m => m.StartsWith("lg:")));
    }

    [Fact]
    public void AWrongRouteFailsThenResetReplaysTheLevelAndRetryReloadsTheGame()
    {
        ToLevel1();
        // The orange train is the first child of level 1's scene. With no switch tapped, the fail
        // panel and its sound appear by 4.8 s.
        Transform orange = game.levelScenes[1].transform.GetChild(0);
        EngineLoop.Run(4.8f);
        Assert.True(game.gameFeild.gameObject.activeSelf);
        Assert.Contains("游戏失败", Visitor.Playing());
        EngineLoop.Run(5f);
        Assert.Equal(Vector3.one, game.gameFeild.GetChild(0).localScale);
        // Five seconds later the panel is fully shown and the train is still left of x = 2.
        Assert.True(orange.position.x < 2);

        // Reset hides the play field and puts the orange train back at the world origin so the
        // level can be replayed.
        Tap(game.gameFeild.GetChild(0).GetChild(1));
        Assert.False(game.gameFeild.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, orange.position);
        Game_33_SquareTip[] points = game.level_1_SquareTip;
        Tap(points[0], points[1]);
        EngineLoop.Run(10.5f);
        Tap(points[0], points[1]);
        EngineLoop.Run(7.5f);
        Pass(1);

        // After level 1 is passed and nothing is tapped, level 2 fails within 5 s. The fail
        // panel's first child reloads the game, so the cached controller is destroyed (Unity's
        // bool conversion gives false) and a new instance shows the title.
        EngineLoop.Run(5f);
        Assert.True(game.gameFeild.gameObject.activeSelf);
        Tap(game.gameFeild.GetChild(0).GetChild(0));
        EngineLoop.Run(2f);
        Assert.False(game);
        Assert.True(Game_33_Contro.Instance.title.gameObject.activeSelf);
    }
}
