/*
 * Drives the EngineMysteryMgr racing game through the stepped engine loop, with health shown as
 * text in BloodVolume. Open has to run first, since it sets _game, which every helper reads. It
 * passes the intro page and checks that health starts at "5". It then checks that the prepare
 * animation closes after about six seconds while the first sound plays. Drive waits out a timed
 * stage and closes that stage's performance page, and Answer submits the correct answer and waits
 * out the following page. Hit steers into an enemy's lane until health changes. One test reaches
 * victory over four stages, and the other fails a stage by crashing and retries it.
 */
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
        // 6.1 seconds is just past the point by which the prepare animator's Open flag is expected
        // to have gone false.
        EngineLoop.Run(6.1f);
        Assert.False(Find(_game, "PrepareAnim").GetComponent<Animator>().GetBool("Open"));
        Assert.Contains("小汽车行驶", Playing());
    }

    /// <summary>
    /// Lane checks compare this UI position with track positions and with enemy x values.
    /// </summary>
    private Vector2 Car => _game.Player.anchoredPosition;

    /// The rest of a stage of that many seconds, then the engine's performance page closed.
    private EngineObtain Drive(int stage, float seconds)
    {
        Wait(seconds);
        Assert.Contains("发动机关卡胜利", Playing());
        // The stage number indexes EngineObtains, so it must be below that array's length; the
        // tests use 0 to 3.
        EngineObtain engine = _game.EngineObtains[stage];
        Assert.True(Shown(engine, "Performance"));
        Press(engine, "GoOn");
        return engine;
    }

    /// Steers the car onto the lane of that enemy and drives on until they meet.
    private void Hit(int enemy)
    {
        float lane = ((RectTransform)Find(_game, "Enemy_" + enemy)).anchoredPosition.x;
        // Makes at most two taps, each held for one 60 Hz frame and followed by 0.6 s for the lane
        // change to finish. The loop stops early once Car.x equals the enemy's x, but after two
        // taps it gives up whether or not the lanes match.
        for (int i = 0; i < 2 && Car.x != lane; i++)
        {
            KeyCode key = lane < Car.x ? KeyCode.LeftArrow : KeyCode.RightArrow;
            Input.SetKey(key, true);
            EngineLoop.Step(1f / 60f);
            Input.SetKey(key, false);
            EngineLoop.Run(0.6f);
        }
        string health = Text(_game, "BloodVolume");
        // Steps 0.1 s at a time until the health text differs from its value before the crash,
        // capped at 200 steps (20 s of game time) so a missed enemy cannot hang the test.
        for (int i = 0; i < 200 && Text(_game, "BloodVolume") == health; i++)
        {
            EngineLoop.Step(0.1f);
        }
    }

    private static void Answer(EngineObtain engine)
    {
        // Passes the engine's own RightAnswers value, so the test does not depend on which button
        // is correct.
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
        // Both tilt and keys steer: y 0.5 gives tracks[0], y -0.5 gives tracks[1], and holding the
        // left arrow for 0.6 s then gives tracks[2].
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

        // On the first stage, the wrong answer "B" plays the wrong-answer sound, activates B's
        // mistake child and keeps the question open, so a correct answer is still needed.
        EngineObtain engine = Drive(0, 78.5f);
        Assert.True(Shown(engine, "Question"));
        Press(engine, "B");
        Press(engine, "QueDing");
        Assert.Contains("发动机答错", Playing());
        Assert.True(Find(engine, "B").Find("mistake").gameObject.activeSelf && Shown(engine, "Question"));
        Answer(engine);
        // After the first correct answer, Player_2 is shown in place of Player_1.
        Assert.True(Shown(_game, "Player_2") && !Shown(_game, "Player_1"));
        Answer(Drive(1, 70.5f));
        Answer(Drive(2, 60.5f));
        // The fourth stage shows Succeed and ReturnToHome instead of a question, so it is not
        // passed to Answer; the title pad is hidden at victory.
        engine = Drive(3, 50.5f);
        Assert.True(Shown(engine, "Succeed") && Shown(engine, "ReturnToHome"));
        Assert.False(Object.FindObjectOfType<MainPad>().TitlePad.activeSelf);
    }

    [Fact]
    public void FiveCrashesFailTheStageWhichStartsAgainOnTryAgainWithOneCarSound()
    {
        Open();
        Vector2 start = new Vector2(0, 0);
        // Hit(i) targets Enemy_i; four crashes take health from 5 to 1.
        for (int i = 0; i < 4; i++)
        {
            Hit(i);
        }
        GameObject enemy = Find(_game, "Enemy_3").gameObject;
        Assert.Equal("1", Text(_game, "BloodVolume"));
        Assert.True(enemy.GetComponent<Animator>().GetBool("Die"));
        Assert.True(_game.Player.GetComponent<Animator>().GetBool("injured"));
        Assert.Contains("小汽车撞击", Playing());
        // The fifth crash fails the stage: health resets to 5, GameFailed shows, the last enemy's
        // Die flag is cleared, and the map stays at the origin while the page is up.
        Hit(4);
        Assert.Equal("5", Text(_game, "BloodVolume"));
        Assert.True(Shown(_game, "GameFailed"));
        Assert.False(enemy.GetComponent<Animator>().GetBool("Die"));
        Wait(10);
        Assert.Equal(start, _game.Map.anchoredPosition);

        // After TryAgain the map moves again, and Assert.Single checks that the restart leaves
        // only one instance of the first sound playing. Stage 0's performance page appears within
        // 87 s of the retry, and that sound then stops.
        Press(_game, "TryAgain");
        Assert.False(Shown(_game, "GameFailed"));
        Wait(10);
        Assert.NotEqual(start, _game.Map.anchoredPosition);
        Assert.Single(Playing(), "小汽车行驶");
        Wait(77);
        Assert.True(Shown(_game.EngineObtains[0], "Performance"));
        Assert.DoesNotContain("小汽车行驶", Playing());
    }
}
