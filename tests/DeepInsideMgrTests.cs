/*
 * Plays the deep-sea game with vertical swipes through the input mock and with taps on
 * MarineFishItem components. Open loads the scene and leaves _game set. Dive repeats 200-pixel
 * downward swipes, each going one level deeper once the intro page is closed. The depth label,
 * progress bar and camera position are read after the camera has had time to settle.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Visitor;

public class DeepInsideMgrTests : EngineTest
{
    private DeepInsideMgr _game;

    private void Open()
    {
        App.OpenGame("DeepInsideMgr");
        _game = Object.FindObjectOfType<DeepInsideMgr>();
        Assert.True(Shown(_game, "page_1_Interact"));
    }

    /// A drag across the screen, dy pixels upward.
    private static void Swipe(float dy)
    {
        // The button is pressed at the screen centre for one frame and released after moving, so
        // dy is the swipe length.
        Input.mousePosition = new Vector3(960, 540);
        Input.SetMouseButton(0, true);
        EngineLoop.Step(1f / 60f);
        Input.mousePosition = new Vector3(960, 540 + dy);
        Input.SetMouseButton(0, false);
        EngineLoop.Step(1f / 60f);
    }

    private static void Dive(int levels)
    {
        for (int i = 0; i < levels; i++)
        {
            Swipe(-200);
        }
    }

    private static void TapAnimal(string name)
    {
        Object.FindObjectsOfType<MarineFishItem>().First(f => f.name == name).OnPointerClick(new PointerEventData());
    }

    [Fact]
    public void DivingToEachAnimalAndTappingItThenJudgingWins()
    {
        Open();
        Press(_game, "page_1_InteractExit");
        Dive(1);
        EngineLoop.Run(5f);
        Assert.Equal("250m", Text(_game, "SeaDeep"));
        // At level 1 the depth label reads 250m and the progress bar is 10 + 146/13 ≈ 21.23
        // pixels, a 10-pixel base plus one of thirteen equal steps. The camera sits at y −10.
        Assert.Equal(10 + 146f / 13, ((RectTransform)Find(_game, "JinDu_Tiao")).sizeDelta.x, 3);
        Assert.Equal(new Vector3(0, -10, -10), _game.TargetCamera.localPosition);
        // Tapping an animal on its own level opens its introduction, and the next dive closes it.
        TapAnimal("蓝鲸");
        Assert.True(Shown(_game, "MarineFishIntroduce") && Shown(_game, "Level_1") && Shown(_game, "蓝鲸_Info"));
        Assert.True(Shown(_game, "MoXiangJing_Show"));
        Dive(1);
        Assert.False(Shown(_game, "MarineFishIntroduce"));
        TapAnimal("帝企鹅");
        Dive(3);
        TapAnimal("欧氏尖吻鲛");
        Dive(1);
        TapAnimal("独角鲸");
        Assert.False(Shown(_game, "蓝鲸_Info"));
        // Dives of 1 + 1 + 3 + 1 + 6 reach level 12.
        Dive(6);
        EngineLoop.Run(5f);
        Assert.True(Shown(_game, "MarineFishIntroduce") && Shown(_game, "Level_12"));
        TapAnimal("玻璃章鱼");
        Assert.False(Shown(_game, "WanCheng_Plane"));
        // The completion panel appears on the dive after the last animal; judging then shows
        // victory and hides the title pad.
        Dive(1);
        Assert.True(Shown(_game, "WanCheng_Plane"));
        Press(_game, "JudgeExit");
        Assert.True(Shown(_game, "GameVictory"));
        Assert.False(Shown(_game, "JudgeTiShi"));
        Assert.False(Object.FindObjectOfType<MainPad>().TitlePad.activeSelf);
    }

    [Fact]
    public void AnAnimalTappedAwayFromItsLevelOnlyMarksItAndJudgingWithoutAllFiveTips()
    {
        Open();
        Press(_game, "page_1_InteractExit");
        // Thirteen dives pass every level. Animals tapped there are only marked, not introduced,
        // and judging then shows JudgeTiShi instead of victory.
        Dive(13);
        foreach (string animal in new[] { "蓝鲸", "帝企鹅", "欧氏尖吻鲛", "独角鲸" })
        {
            TapAnimal(animal);
        }
        Assert.True(Shown(_game, "MoXiangJing_Show"));
        Assert.False(Shown(_game, "Level_1") || Shown(_game, "蓝鲸_Info"));
        Press(_game, "JudgeExit");
        Assert.True(Shown(_game, "JudgeTiShi"));
        Assert.False(Shown(_game, "GameVictory"));
    }

    [Fact]
    public void OnlyLongSwipesChangeLevelDownwardDeeperUpwardBack()
    {
        Open();
        // Before the intro is closed a swipe leaves the level at 0. A 50-pixel swipe either way is
        // too short to count, and a 200-pixel upward swipe goes back one level.
        Swipe(-200);
        Assert.Equal(0, _game.TheCurrentLevel);
        Press(_game, "page_1_InteractExit");
        Swipe(-200);
        Swipe(-200);
        Assert.Equal(2, _game.TheCurrentLevel);
        Swipe(50);
        Swipe(-50);
        Assert.Equal(2, _game.TheCurrentLevel);
        Swipe(200);
        EngineLoop.Run(5f);
        Assert.Equal(1, _game.TheCurrentLevel);
        Assert.Equal("250m", Text(_game, "SeaDeep"));
    }
}
