/*
 * Plays Game_20 through a full round: the pop panel opens at the target and closes, sport 1 is
 * chosen, the food slider is dragged to item 3 and the choice confirmed, and after about ten
 * seconds of progress the result text appears. A replay resets the progress, and a second round's
 * finish opens Game_End at full scale.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZENRARO;
using static Visitor;

public class Game_20Tests : EngineTest
{
    [Fact]
    public void SportAndFoodGiveTheMinutesOfTheTableThenReplayOrFinish()
    {
        App.OpenGame("Game_20");
        Game20Manager game = Object.FindObjectOfType<Game20Manager>();
        DragButtons slider = Object.FindObjectOfType<DragButtons>();

        Press(game.main, "open");
        EngineLoop.Run(0.6f);
        Assert.Equal(game.target.position, game.pop.transform.position);
        Press(game.pop, "close");
        EngineLoop.Run(0.3f);
        Assert.False(game.pop.gameObject.activeSelf);

        // Pressing bes[1] leaves only that entry enabled, turns its quan and places renwu at t2
        // with speed 0 until confirmed.
        Press(game.bes[1].GetComponent<UnityEngine.UI.Button>());
        EngineLoop.Run(0.5f);
        Assert.Equal(new[] { false, true, false, false }, game.bes.Select(b => b.enabled));
        Assert.NotEqual(Quaternion.identity, game.bes[1].quan.rotation);
        Assert.Equal(game.t2.localPosition, game.renwu.transform.localPosition);
        Assert.Equal(0, game.renwu.speed);

        slider.OnBeginDrag(new PointerEventData());
        // Nine drags of -100, each followed by a 0.02 s step. After release the slider settles at
        // -168 with item 3 fully opaque, the others at 0.25, and foodIndex 3.
        for (int i = 0; i < 9; i++)
        {
            slider.OnDrag(new PointerEventData { delta = new Vector2(-100, 0) });
            EngineLoop.Step(0.02f);
        }
        slider.OnEndDrag(new PointerEventData());
        EngineLoop.Run(0.3f);
        Assert.Equal(-168, slider.transform.localPosition.x, 2);
        Assert.Equal(new[] { 0.25f, 0.25f, 0.25f, 1f, 0.25f, 0.25f }, slider.allItem.Select(i => i.alpha));
        Assert.Equal(3, game.foodIndex);

        Press(game.main, "queding");
        EngineLoop.Run(0.3f);
        Assert.False(game.main.gameObject.activeSelf);
        Assert.True(game.actions[1].activeSelf && game.foods[3].activeSelf);
        Assert.Equal(1, game.renwu.speed);
        Assert.Equal(new[] { "运动中" }, Playing());
        // After 4.5 s the bar is about half full with no text; by 9.5 s the result text shows,
        // renwu stops and the sounds change. wancheng and chongwan appear 0.8 s later.
        EngineLoop.Run(4.5f);
        Assert.Equal(0.5f, game.jindu.fillAmount, 1);
        Assert.False(game.wenzi.gameObject.activeSelf);
        EngineLoop.Run(5f);
        Assert.Equal("你需要游泳约60分钟才能消耗掉1个200g的汉堡包的热量", game.wenzi.text);
        Assert.Equal(0, game.renwu.speed);
        Assert.Equal(new[] { "运动完成", "运动背景音乐" }, Playing());
        Assert.False(game.wancheng.activeSelf);
        EngineLoop.Run(0.8f);
        Assert.True(game.wancheng.activeSelf && game.chongwan.activeSelf);

        Press(game.result, "chongwan");
        EngineLoop.Run(0.3f);
        Assert.True(game.main.gameObject.activeSelf);
        Assert.False(game.result.gameObject.activeSelf);
        // chongwan resets the bar to 0, so the second round starts from empty.
        Assert.Equal(0, game.jindu.fillAmount);

        Press(game.main, "queding");
        EngineLoop.Run(10.5f);
        Press(game.result, "wancheng");
        EngineLoop.Run(0.5f);
        Assert.Equal(Vector3.one, Game_End.Instance.transform.localScale);
    }
}
