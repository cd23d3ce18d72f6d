using UnityEngine;
using Xunit;
using static Visitor;

public class EngineMysteryMgrTests : EngineTest
{
    private EngineMysteryMgr _game;

    private void Open()
    {
        App.OpenGame("EngineMysteryMgr");
        _game = Object.FindObjectOfType<EngineMysteryMgr>();
        Assert.True(Shown(_game, "MapPlane") && Shown(_game, "page_1_Interact"));
        Press(_game, "page_1_InteractExit");
        Assert.Equal("5", Text(_game, "BloodVolume"));
        Assert.True(Find(_game, "PrepareAnim").GetComponent<Animator>().GetBool("Open"));
        EngineLoop.Run(6.1f);
        Assert.False(Find(_game, "PrepareAnim").GetComponent<Animator>().GetBool("Open"));
        Assert.Contains("小汽车行驶", Playing());
    }

    private Vector2 Car => _game.Player.anchoredPosition;

    /// The rest of a stage of that many seconds, then the engine's performance page closed.
    private EngineObtain Drive(int stage, float seconds)
    {
        Wait(seconds);
        Assert.Contains("发动机关卡胜利", Playing());
        EngineObtain engine = _game.EngineObtains[stage];
        Assert.True(Shown(engine, "Performance"));
        Press(engine, "GoOn");
        return engine;
    }

    private static void Answer(EngineObtain engine)
    {
        Press(engine, engine.RightAnswers);
        Press(engine, "QueDing");
        Assert.Contains("发动机答对", Playing());
        Assert.False(Shown(engine, "Question"));
        Press(engine, "ToExperience");
        EngineLoop.Run(6.1f);
    }

    [Fact]
    public void FourTimedStagesWithLaneChangesAndEngineQuestionsReachVictory()
    {
        Open();
        Input.acceleration = new Vector3(0, 0.5f, -1);
        EngineLoop.Run(0.6f);
        Assert.Equal(_game.tracks[0].anchoredPosition, Car);
        Input.acceleration = new Vector3(0, -0.5f, -1);
        EngineLoop.Run(0.6f);
        Assert.Equal(_game.tracks[1].anchoredPosition, Car);
        Input.SetKey(KeyCode.LeftArrow, true);
        EngineLoop.Run(0.6f);
        Input.SetKey(KeyCode.LeftArrow, false);
        Assert.Equal(_game.tracks[2].anchoredPosition, Car);

        EngineObtain engine = Drive(0, 78.5f);
        Assert.True(Shown(engine, "Question"));
        Press(engine, "B");
        Press(engine, "QueDing");
        Assert.Contains("发动机答错", Playing());
        Assert.True(Find(engine, "B").Find("mistake").gameObject.activeSelf && Shown(engine, "Question"));
        Answer(engine);
        Assert.True(Shown(_game, "Player_2") && !Shown(_game, "Player_1"));
        Answer(Drive(1, 70.5f));
        Answer(Drive(2, 60.5f));
        engine = Drive(3, 50.5f);
        Assert.True(Shown(engine, "Succeed") && Shown(engine, "ReturnToHome"));
        Assert.False(Object.FindObjectOfType<MainPad>().TitlePad.activeSelf);
    }

    [Fact]
    public void FiveCrashesFailTheStageWhichStartsAgainOnTryAgain()
    {
        Open();
        Wait(10);
        Vector2 start = new Vector2(0, 0);
        Assert.NotEqual(start, _game.Map.anchoredPosition);
        GameObject enemy = Find(_game, "Enemy_0").gameObject;
        for (int i = 0; i < 4; i++)
        {
            _game.Player.gameObject.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
        }
        EngineLoop.Step(0.1f);
        Assert.Equal("1", Text(_game, "BloodVolume"));
        Assert.True(enemy.GetComponent<Animator>().GetBool("Die"));
        Assert.True(_game.Player.GetComponent<Animator>().GetBool("injured"));
        Assert.Contains("小汽车撞击", Playing());
        _game.Player.gameObject.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
        Assert.Equal("5", Text(_game, "BloodVolume"));
        Assert.True(Shown(_game, "GameFailed"));
        Assert.False(enemy.GetComponent<Animator>().GetBool("Die"));
        Wait(10);
        Assert.Equal(start, _game.Map.anchoredPosition);

        Press(_game, "TryAgain");
        Assert.False(Shown(_game, "GameFailed"));
        Wait(10);
        Assert.NotEqual(start, _game.Map.anchoredPosition);
        Wait(77);
        Assert.True(Shown(_game.EngineObtains[0], "Performance"));
    }
}
