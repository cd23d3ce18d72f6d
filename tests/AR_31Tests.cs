/*
 * The constructor opens lesson 31 and presses start, so each test begins on the select pad.
 * PlayBubbles reads both info pops, taps every bubble and closes each pop to reach the bubble
 * game's end button. StartPairs opens the pair game and closes its intro pop. The tests check that
 * the games unlock in order, that the pair game can succeed, fail on time and be retried, and that
 * a second bubble game starts without earlier taps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Visitor;

public class AR_31Tests : EngineTest
{
    private readonly Logic_AR_31 ar;

    public AR_31Tests()
    {
        App.Open(31);
        ar = Object.FindObjectOfType<Logic_AR_31>();
        ar.startBtn.onClick.Invoke();
    }

    /// <summary>
    /// The pair items are the children of lintItemRoot; the tests treat each even index i and i + 1
    /// as a pair, six pairs over 0 to 11.
    /// </summary>
    private Button Item(int i) => ar.lintItemRoot.GetChild(i).GetComponent<Button>();

    /// Reads both info pages, then plays the bubble game to its end button.
    private void PlayBubbles()
    {
        ar.chooseDesBtn.onClick.Invoke();
        ar.desPop1Close.onClick.Invoke();
        ar.desPop2Close.onClick.Invoke();
        ar.choosePopBtn.onClick.Invoke();
        foreach (Button bubble in ar.btnsRoot.GetComponentsInChildren<Button>())
        {
            bubble.onClick.Invoke();
        }
        Assert.True(Plays("点击星星云朵问号"));
        // The end button stays hidden until every bubble's pop is closed, and the first name then
        // shows.
        Assert.False(ar.endBtn.gameObject.activeSelf);
        foreach (Button close in ar.popCloseBtns)
        {
            close.onClick.Invoke();
        }
        Assert.True(ar.endBtn.gameObject.activeSelf && ar.showNames[0].activeSelf);
        ar.endBtn.onClick.Invoke();
    }

    private void StartPairs()
    {
        ar.chooseLineBtn.onClick.Invoke();
        Assert.True(ar.linePop.activeSelf);
        ar.linePopClose.onClick.Invoke();
    }

    [Fact]
    public void InfoUnlocksBubblesWhichUnlockThePairGameThatEndsWithTheScore()
    {
        ar.choosePopBtn.onClick.Invoke();
        ar.chooseLineBtn.onClick.Invoke();
        // Before the info and bubble game, neither game button leaves the select pad.
        Assert.True(ar.chooseGamePad.activeSelf);
        Assert.False(ar.lineGamePad.activeSelf);
        PlayBubbles();
        // Finishing the bubble game clears the third lock.
        Assert.False(ar.chooseLocks[2].activeSelf);
        StartPairs();

        // The pairs are tapped after 40.5 s of the timer, and the success text is then checked
        // against the score.
        EngineLoop.Run(40.5f);
        for (int i = 0; i < 12; i += 2)
        {
            Item(i).onClick.Invoke();
            Item(i + 1).onClick.Invoke();
        }
        Assert.True(ar.lineSuccess.activeSelf);
        Assert.Equal("成绩：10“", ar.successTime.text);
        ar.successBackBtn.onClick.Invoke();
        Assert.True(ar.chooseGamePad.activeSelf);
        Assert.False(ar.lineGamePad.activeSelf);
    }

    [Fact]
    public void AWrongPairSoundsAndTimeRunningOutFailsThenRetryStartsAgain()
    {
        PlayBubbles();
        StartPairs();
        Item(0).onClick.Invoke();
        // Items 0 and 2 are not a pair, so the error clip plays and item 0 shows its wrong
        // background.
        Item(2).onClick.Invoke();
        Assert.True(Plays("错误"));
        Assert.True(Item(0).transform.Find("bgwrong").GetComponent<Image>().enabled);
        Item(4).onClick.Invoke();
        // With item 4 chosen and nothing matched, 61 s runs the timer out and shows the fail page.
        EngineLoop.Run(61f);
        Assert.True(ar.lineFail.activeSelf);

        ar.lineFailRetryBtn.onClick.Invoke();
        EngineLoop.Run(0.5f);
        Assert.False(ar.lineFail.activeSelf);
        // A retry resets the timer text and item 2 can be chosen again.
        Assert.Equal("0 : 59", ar.stage2MiddleTime.text);
        Item(2).onClick.Invoke();
        Assert.True(Item(2).transform.Find("bgchoose").GetComponent<Image>().enabled);
        ar.lineFailBackBtn.onClick.Invoke();
        Assert.True(ar.chooseGamePad.activeSelf);
    }

    [Fact]
    public void AMatchedPairCountsOnceAndARetryDuringTheLastFlashKeepsEveryItem()
    {
        PlayBubbles();
        StartPairs();
        for (int i = 0; i < 12; i += 2)
        {
            Press(Item(i));
            // Each pair is tapped twice over; success must show only after the last pair, i = 10,
            // so a re-tapped matched pair does not count again.
            Press(Item(i + 1));
            Press(Item(i));
            Press(Item(i + 1));
            Assert.Equal(i == 10, ar.lineSuccess.activeSelf);
        }
        Press(ar.successRetryBtn);
        EngineLoop.Run(2f);
        // A retry during the success page must bring back items 10 and 11 and let item 10 be
        // chosen.
        Assert.True(Item(10).gameObject.activeSelf && Item(11).gameObject.activeSelf);
        Press(Item(10));
        Assert.True(Item(10).transform.Find("bgchoose").GetComponent<Image>().enabled);
    }

    [Fact]
    public void ASecondBubbleGameStartsWithNoBubbleTapped()
    {
        PlayBubbles();
        ar.choosePopBtn.onClick.Invoke();
        ar.btnsRoot.GetChild(0).GetComponent<Button>().onClick.Invoke();
        // One tapped bubble in a new bubble game leaves the end button hidden, so the first game's
        // taps are not kept.
        Assert.False(ar.endBtn.gameObject.activeSelf);
    }
}
