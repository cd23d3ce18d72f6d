/*
 * Each test opens lesson 17 in its constructor and keeps the scene's Logic_AR_17, so every test
 * starts from a freshly opened lesson. Spin closes the intro and turns the DNA until the knowledge
 * board shows. SpinAndScan builds on Spin: it closes the board, starts the scan and marks every
 * image card tracked, which opens the combine pad. The first test drops every piece, taps the four
 * base buttons and checks the end page, then retries into a new run. The second test drags one
 * piece over two slots to check the hover colours and what a wrong drop does.
 */
using UnityEngine;
using Xunit;
using static Visitor;

public class AR_17Tests : EngineTest
{
    /// <summary>
    /// Read by both helpers and both tests, and set only in the constructor.
    /// </summary>
    private readonly Logic_AR_17 ar;

    public AR_17Tests()
    {
        App.Open(17);
        ar = Object.FindObjectOfType<Logic_AR_17>();
    }

    /// Closes the intro and spins the DNA until the knowledge board opens.
    private static void Spin(Logic_AR_17 lesson)
    {
        lesson.popExitButton.onClick.Invoke();
        // At most 60 single turns, so a board that never opens fails the assertion below instead
        // of looping forever.
        for (int i = 0; i < 60 && !lesson.knowledgePad.activeSelf; i++)
        {
            Turn(lesson.dnaRoatte, 1);
        }
        Assert.True(lesson.knowledgePad.activeSelf);
    }

    /// Spins, closes the board, scans every card and opens the combine pad.
    private void SpinAndScan()
    {
        Spin(ar);
        ar.knowledgeCloseBtn.onClick.Invoke();
        ar.scanBtn.onClick.Invoke();
        EngineLoop.Run(0.5f);
        // Half a second after the scan button the main camera must be off, before any card is
        // seen.
        Assert.False(ar.mainCamera.gameObject.activeSelf);
        foreach (easyar.ImageTargetController card in ar.dnas)
        {
            // Marking each card's controller tracked makes the lesson see every DNA card at once.
            card.SetTracked(true);
        }
        EngineLoop.Run(0.1f);
        Assert.True(Plays("扫描到DNA片段"));
        // The next 5 s let the scan finish: tip 2, the end piece and the main camera must be back,
        // and the AR mode must be closed.
        EngineLoop.Run(5f);
        Assert.True(ar.tips[2].activeSelf && ar.DNAEnd.activeSelf && ar.mainCamera.gameObject.activeSelf);
        Assert.False(ar.arMode.activeSelf);
        ar.combineDnaBtn.onClick.Invoke();
    }

    [Fact]
    public void SpinScanCombineAndTapTheFourBasesEndsTheLesson()
    {
        // The title pad must show at the start and be gone once the end page opens.
        MainPad pad = Object.FindObjectOfType<MainPad>();
        Assert.True(ar.pop.activeSelf && pad.TitlePad.activeSelf);
        SpinAndScan();

        foreach (MoveToRect piece in ar.combineDnas)
        {
            Drop(piece);
        }
        Assert.True(Plays("拖动正确"));
        Assert.False(ar.combineDnaPad.activeSelf);
        Assert.True(ar.tips[5].activeSelf);
        // After 4.1 s the lesson moves from tip 5 to tip 6 with the first base lit.
        EngineLoop.Run(4.1f);
        Assert.True(ar.tips[6].activeSelf && ar.TAGC[0].constant);
        foreach (UnityEngine.UI.Button b in ar.TAGCBtns)
        {
            // activeInHierarchy also counts the parents, so every base button must really be
            // visible before it is tapped.
            Assert.True(b.gameObject.activeInHierarchy);
            b.onClick.Invoke();
        }
        EngineLoop.Run(4.1f);
        Assert.True(ar.gameEnd.activeSelf);
        Assert.False(pad.TitlePad.activeSelf);

        ar.retryButton.onClick.Invoke();
        EngineLoop.Run(3f);
        // After a retry and 3 s the lesson is looked up again rather than read through ar, and the
        // new one must show its intro and title and reach the board.
        Logic_AR_17 again = Object.FindObjectOfType<Logic_AR_17>();
        Assert.True(again.pop.activeSelf && pad.TitlePad.activeSelf);
        Spin(again);
    }

    [Fact]
    public void ADraggedPieceLightsItsOwnPlaceRightAndAnotherWrongAndAWrongDropShowsTip4()
    {
        SpinAndScan();
        MoveToRect piece = ar.combineDnas[0];
        piece.OnBeginDrag(Pointer(piece.transform.position));
        foreach (int place in new[] { 1, 0 })
        {
            // The piece hovers over slot 1 and then slot 0, so slot 1 must light hoverWrong and
            // slot 0, its own place, hoverRight.
            piece.OnDrag(Pointer(SlotOf(ar.combineDnas[place])));
            EngineLoop.Run(0.02f);
            Assert.True(ar.highlighter_sub_pds[place].isHovered);
            Assert.Equal(place == 0 ? ar.hoverRight : ar.hoverWrong, ar.highlighter_sub_pds[place].hoverColor);
        }
        piece.OnDrag(Pointer(SlotOf(ar.combineDnas[1])));
        // Ending the drag on slot 1, a wrong place, shows tip 4 and leaves the first placed piece
        // hidden.
        piece.OnEndDrag(Pointer(SlotOf(ar.combineDnas[1])));
        Assert.True(ar.tips[4].activeSelf);
        Assert.False(ar.dnapds[0].activeSelf);
    }
}
