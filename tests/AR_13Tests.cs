/*
 * Walks exhibit 13 through its four drag-and-drop steps. In each step the tip text must match the
 * step, and dragging keeps the step's timeline paused. Dropping plays the timeline and snaps the
 * item to its place, the step's page opens about 3 s later, and closing the page rewinds the
 * timeline to 0. After four steps the end pad shows and the op pad and title pad are gone.
 */
using Supyrb;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

public class AR_13Tests : EngineTest
{
    [Fact]
    public void FourDropsEachPlayTheirTimelineAndOpenTheirPageThenTheEndPad()
    {
        App.Open(13);
        var logic = Object.FindObjectOfType<Logic_AR_13>();
        GameObject titlePad = Object.FindObjectOfType<MainPad>().TitlePad;
        Assert.True(logic.pop.activeSelf && titlePad.activeSelf);
        logic.popExitButton.onClick.Invoke();
        Assert.True(logic.Model.activeSelf && logic.opPad.activeSelf && logic.opTip.gameObject.activeSelf);

        for (int step = 0; step < 4; step++)
        {
            // Steps 0 and 1 move moveItem1 to moveItemPos1, steps 2 and 3 move moveItem0 to
            // moveItemPos0; the other item is dropped before the drag.
            MoveToRect item = step < 2 ? logic.moveItem1 : logic.moveItem0;
            MoveToRect other = step < 2 ? logic.moveItem0 : logic.moveItem1;
            PlayableDirector timeline = logic.stepTimelines[step];
            Assert.Equal(logic.tipStrings[step], logic.tipText.text);
            Visitor.Drop(other);
            Visitor.Drag(item, new Vector3(100, 100));
            EngineLoop.Run(1f);
            Assert.Equal(PlayState.Paused, timeline.state);

            Visitor.Drop(item);
            Assert.Equal(PlayState.Playing, timeline.state);
            EngineLoop.Step(0.02f);
            Assert.Equal((step < 2 ? logic.moveItemPos1 : logic.moveItemPos0).position, item.transform.position);
            // The page must still be hidden 2.9 s after the drop and open by 3.1 s.
            EngineLoop.Run(2.9f);
            Assert.False(logic.desPages[step].activeSelf);
            EngineLoop.Run(0.2f);
            Assert.True(logic.desPages[step].activeSelf);
            logic.desPageExitButtons[step].onClick.Invoke();
            Assert.False(logic.desPages[step].activeSelf);
            Assert.Equal(0, timeline.time);
        }
        Assert.True(logic.endPad.activeSelf);
        Assert.False(logic.opPad.activeSelf || titlePad.activeSelf);
    }
}
