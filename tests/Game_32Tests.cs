/*
 * Plays the Game_32 stage chooser, reached from the AR_3 app by dispatching ChooseGameSignal with
 * 32. It checks the stage locks, the three-step flow of stage 0 and the timed rhythm game of stage
 * 2. Open records the last TitlePadSignal value and caches the Logic_Game32 instance, and Locked
 * reads a stage button's lock child. PlayStage0 replays the whole stage 0 flow without assertions,
 * so the second test can reach stage 2. Stage 2 stays locked until stages 0 and 1 have each been
 * entered and left.
 */
using System.Linq;
using Supyrb;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Visitor;

public class Game_32Tests : EngineTest
{
    private Logic_Game32 _game;
    private bool? _titlePad;

    private void Open()
    {
        App.Start("AR_3");
        // The listener is added before the dispatch so any TitlePadSignal raised while the game
        // loads is recorded. The field stays null if none is raised.
        Signals.Get<TitlePadSignal>().AddListener(show => _titlePad = show);
        Signals.Get<ChooseGameSignal>().Dispatch(32);
        // Three simulated seconds let the scene load before FindObjectOfType looks for the logic
        // component.
        EngineLoop.Run(3f);
        _game = Object.FindObjectOfType<Logic_Game32>();
    }

    private bool Locked(int stage)
    {
        // A stage counts as locked while the child named lock under its button is active.
        return _game.stageBtns[stage].transform.Find("lock").gameObject.activeSelf;
    }

    /// Start, stage 0 through its hotspots, the ear test and every info card, back to the chooser.
    private void PlayStage0()
    {
        Press(_game.startBtn, 0.02f);
        Press(_game.stageBtns[0], 0.02f);
        foreach (Button hotspot in _game.hotspots)
        {
            Press(hotspot, 0.02f);
        }
        Press(_game.edSend, 0.02f);
        Press(_game.edNext, 0.02f);
        foreach (Toggle card in _game.infoToggles)
        {
            // Cards are clicked through OnPointerClick with a fresh event rather than by setting
            // isOn, so the toggles' own click handling runs.
            card.OnPointerClick(new PointerEventData());
        }
        Press(_game.infoNext, 0.02f);
        Press(_game.backToChoose, 0.02f);
    }

    [Fact]
    public void StageZeroWalksHotspotsEarTestAndCardsAndBackUnlocksTheNextStage()
    {
        Open();
        Assert.Equal("Game_32", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(_titlePad);
        Assert.True(_game.startPad.activeSelf);
        Press(_game.startBtn, 0.02f);
        Assert.False(_game.startPad.activeSelf);
        // Only stage 0 is open at first, and pressing the locked stage 1 button leaves that stage
        // hidden.
        Assert.True(!Locked(0) && Locked(1) && Locked(2));
        Press(_game.stageBtns[1], 0.02f);
        Assert.False(_game.stages[1].activeSelf);

        // Entering stage 0 shows its first step, hides the chooser and shows only the first
        // hotspot. Pressing hotspots opens their pop-ups, and the ear-test send button stays
        // hidden until the third hotspot has been pressed.
        Press(_game.stageBtns[0], 0.02f);
        Assert.True(_game.Stage0Steps[0].activeInHierarchy && !_game.choosePad.activeSelf);
        Assert.Equal(new[] { true, false, false }, _game.hotspots.Select(h => h.gameObject.activeSelf));
        Press(_game.hotspots[0], 0.02f);
        Press(_game.hotspots[1], 0.02f);
        Assert.Equal(new[] { true, true, false }, _game.hotspotPops.Select(p => p.activeSelf));
        Assert.False(_game.edSend.gameObject.activeSelf);
        Press(_game.hotspots[2], 0.02f);
        Assert.Contains("点击", Playing());
        // Sending opens the ear test and closes every hotspot pop-up. edNext then swaps step 0 for
        // step 1.
        Press(_game.edSend, 0.02f);
        Assert.True(_game.erduo_cs.activeSelf);
        Assert.DoesNotContain(_game.hotspotPops, p => p.activeSelf);
        Press(_game.edNext, 0.02f);
        Assert.True(_game.Stage0Steps[1].activeSelf && !_game.Stage0Steps[0].activeSelf);

        // infoNext stays hidden until every card has been clicked, and exactly one toggle is left
        // on afterwards.
        foreach (Toggle card in _game.infoToggles)
        {
            Assert.False(_game.infoNext.gameObject.activeSelf);
            card.OnPointerClick(new PointerEventData());
        }
        Assert.Single(_game.infoToggles, t => t.isOn);
        Press(_game.infoNext, 0.02f);
        Assert.True(_game.Stage0Steps[2].activeSelf && !_game.Stage0Steps[1].activeSelf);

        // Leaving after stage 0's last step unlocks stage 1 but not stage 2. Entering stage 1
        // hides stage 0 and shows only its first step, and leaving stage 1 unlocks stage 2.
        Press(_game.backToChoose, 0.02f);
        Assert.True(_game.choosePad.activeSelf);
        Assert.True(!Locked(1) && Locked(2));
        Press(_game.stageBtns[1], 0.02f);
        Assert.False(_game.stages[0].activeSelf);
        Assert.Equal(new[] { true, false }, _game.Stage1Steps.Select(s => s.activeSelf));
        Press(_game.backToChoose, 0.02f);
        Assert.False(Locked(2));
    }

    [Fact]
    public void RhythmGameScoresHitsLessMissesForSixtySecondsThenShowsScoreAndAccuracy()
    {
        Open();
        PlayStage0();
        Press(_game.stageBtns[1], 0.02f);
        Press(_game.backToChoose, 0.02f);
        Press(_game.stageBtns[2], 0.02f);
        Press(_game.stage2PopClose, 0.02f);
        Assert.False(_game.stage2Pop.activeSelf);

        int hits = 0;
        Transform first = null;
        bool missed = false;
        // Steps at 60 frames a second for at most 61 simulated seconds and stops as soon as the
        // end pad appears.
        for (float t = 0; t < 61f && !_game.endGamePad.activeSelf; t += 1f / 60f)
        {
            EngineLoop.Step(1f / 60f);
            // Falling tones are tuneRect children whose names start with tone. The first one seen
            // is never tapped, so it becomes the single miss. ReferenceEquals tests whether it was
            // ever found, while == against null uses Unity's overload to detect that it has been
            // destroyed.
            Transform[] tones = _game.tuneRect.Cast<Transform>().Where(c => c.name.StartsWith("tone")).ToArray();
            if (ReferenceEquals(first, null) && tones.Length > 0)
            {
                first = tones[0];
            }
            if (!missed && !ReferenceEquals(first, null) && first == null)
            {
                missed = true;
                // When the miss happens no tone has been hit yet, so the score still reads 0 while
                // the error sound plays.
                Assert.Equal("0", _game.stage2Score.text);
                Assert.Contains("点击错误", Playing());
            }
            // Every later tone is tapped in its column as it crosses the line.
            foreach (Transform tone in tones.Where(c => c != first && Mathf.Abs(c.localPosition.y + 419.6f) < 40f))
            {
                // The fifth character of the name is the column digit, so tone2 presses
                // audioBtns[2]. A tone is pressed once it is within 40 units of y = -419.6.
                int column = tone.name[4] - '0';
                _game.audioBtns[column].onClick.Invoke();
                // Only the first hit is checked in detail. One more frame shows a score of 300,
                // the sound named with the column plus two (column 0 plays c2), and that column's
                // tone image.
                if (hits++ == 0)
                {
                    EngineLoop.Step(1f / 60f);
                    Assert.Equal("300", _game.stage2Score.text);
                    Assert.Contains("c" + (2 + column), Playing());
                    Assert.True(_game.toneImgs[column].gameObject.activeSelf);
                }
            }
        }
        Assert.True(missed);
        Assert.True(_game.endGamePad.activeSelf);
        Assert.True(hits > 50);
        // The end text gives 300 points per hit and accuracy as hits over hits plus the one miss.
        // For example, 59 hits give 17700 points and 59/60*100 percent. Every tone is gone from
        // tuneRect at the end.
        Assert.Equal(string.Format("获得了{0}分！你的正确率为{1}%。", 300 * hits, (float)hits / (hits + 1) * 100), _game.endText.text);
        Assert.Empty(_game.tuneRect.Cast<Transform>().Where(c => c.name.StartsWith("tone")));

        // back returns to the chooser. replay from stage 2 hides the end pad and restarts the
        // clock, which reads 58 s one second later.
        Press(_game.back, 0.02f);
        Assert.True(_game.choosePad.activeSelf);
        Press(_game.stageBtns[2], 0.02f);
        Press(_game.replay, 0.02f);
        Assert.False(_game.endGamePad.activeSelf);
        EngineLoop.Run(1f);
        Assert.Equal("58 s", _game.stage2Time.text);
    }
}
