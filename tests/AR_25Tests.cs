/*
 * The constructor opens lesson 25, closes the intro, taps the first step's spot and waits 2.1 s,
 * so each test starts on step 2. Visit taps a hotspot, checks that its description opens, and
 * closes it. The first test goes from the hotspots through the figure, the model, the swipes and
 * the cargo drops to the train leaving and the end page. The second test checks that the figure
 * stays locked until the first hotspot is also seen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;
using static Visitor;

public class AR_25Tests : EngineTest
{
    private readonly Logic_AR_25 ar;

    public AR_25Tests()
    {
        App.Open(25);
        ar = Object.FindObjectOfType<Logic_AR_25>();
        ar.popExitButton.onClick.Invoke();
        ar.step1Spot.onClick.Invoke();
        EngineLoop.Run(2.1f);
    }

    private void Visit(Button spot)
    {
        spot.onClick.Invoke();
        // Every hotspot must open the same description pop before it is closed.
        Assert.True(ar.step2PopDesc.activeSelf);
        ar.step2PopDescClose.onClick.Invoke();
    }

    [Fact]
    public void HotspotsFigureModelSwipesAndCargoSendTheTrainOffToTheEnd()
    {
        MainPad pad = Object.FindObjectOfType<MainPad>();
        Assert.True(ar.step2.activeSelf && ar.step2tip0.activeSelf && pad.TitlePad.activeSelf);
        foreach (Button spot in ar.step2Spots.GetComponentsInChildren<Button>())
        {
            Visit(spot);
        }
        // With all hotspots seen the figure is fully opaque; the second test checks 0.88 while one
        // is missing.
        Assert.Equal(1f, ar.step2Figue.alpha, 3);
        ar.step2FiguePress.OnPointerDown(Pointer(new Vector2(900, 500)));
        // A press at (900, 500) turns the figure to -60 at once; holding it 1 s before release
        // brings step 3 and its hotspot.
        Assert.Equal(-60f, ar.step2FigueRotate.z);
        EngineLoop.Run(1f);
        ar.step2FiguePress.OnPointerUp(Pointer(new Vector2(900, 500)));
        Assert.True(ar.step3.activeSelf && ar.step3hotspot.activeSelf);

        Turn(ar.modelUI, 3);
        // Three turns of the model hide the step 3 hotspot.
        Assert.False(ar.step3hotspot.activeSelf);
        ar.step3Next.onClick.Invoke();
        ar.step4PaiziNext.onClick.Invoke();
        Swipe(ar.step4dragable, 300);
        ar.step4TipBtn0.onClick.Invoke();
        Swipe(ar.step4dragable, 300);
        ar.step4TipBtn1.onClick.Invoke();
        // Each 300 swipe is followed by its own tip button, and both tip names must show with the
        // drag pad.
        Assert.True(ar.step4DragPad.activeSelf && ar.step4TipName0.activeSelf && ar.step4TipName1.activeSelf);
        MoveToRect[] cargo = ar.step4DragItems;
        // Dropping the first cargo item on the second item's slot plays the error clip; then each
        // item dropped on its own slot opens the go pad.
        Drag(cargo[0], SlotOf(cargo[1]));
        Assert.True(Plays("错误"));
        foreach (MoveToRect item in cargo)
        {
            Drop(item);
        }
        Assert.True(ar.step4GoPad.activeSelf);

        ar.step4GoPadMext.onClick.Invoke();
        Assert.True(Plays("火车汽笛") && Plays("火车行驶") && ar.smoke.activeSelf && ar.wheels.All(w => w.isRotating));
        EngineLoop.Run(1f);
        Assert.Equal(PlayState.Playing, ar.trainGo.state);
        // One second after the go button, the timeline is playing with its time near 4.0 and the
        // background scrolled to about 0.2, both to one decimal.
        Assert.Equal(4.0, ar.trainGo.time, 1);
        Assert.Equal(0.2f, ar.step4Bg0.uvRect.x, 1);
        ar.step4EndPadNext.onClick.Invoke();
        Assert.True(ar.gameEnd.activeSelf);
        Assert.False(pad.TitlePad.activeSelf);
    }

    [Fact]
    public void TheFigureWaitsUntilTheHotspotsAreSeenFromTheFirst()
    {
        Button[] spots = ar.step2Spots.GetComponentsInChildren<Button>();
        // Every hotspot but the first is visited, which leaves tip 1 showing, the figure at 0.88
        // and its press disabled.
        foreach (Button spot in spots.Skip(1))
        {
            Visit(spot);
        }
        Assert.True(ar.step2tip1.activeSelf);
        Assert.Equal(0.88f, ar.step2Figue.alpha, 3);
        Assert.False(ar.step2FiguePress.enabled);

        Visit(spots[0]);
        Assert.False(ar.step2tip1.activeSelf);
        Assert.True(ar.step2FiguePress.enabled);
    }
}
