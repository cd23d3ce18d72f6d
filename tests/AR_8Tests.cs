/*
 * Drives the exhibit 8 scene end to end through the App, Visitor and EngineLoop helpers, after
 * App.Open has run the boot and shown the camera its picture. The first test closes the intro
 * popups, makes one wrong label drop, makes the five correct drops and presses the guided step
 * buttons in order. The second test checks that a safe-area update gives a label a new return
 * position.
 */
using System.Linq;
using E7.NotchSolution;
using UnityEngine;
using Xunit;

public class AR_8Tests : EngineTest
{
    /// <summary>
    /// Converting to Vector2 drops z, so the depth that WorldToScreenPoint returns is ignored; only
    /// screen x and y must fall within one pixel.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector2.Distance(expected, actual) < 1f, $"expected {expected}, was {actual}");
    }

    [Fact]
    public void LabelsOnTheirPartsDescribeThemThenTheGuidedStepsEndTheLesson()
    {
        App.Open(8);
        var logic = Object.FindObjectOfType<Logic_AR_8>();
        GameObject titlePad = Object.FindObjectOfType<MainPad>().TitlePad;
        Assert.True(logic.pop.activeSelf && titlePad.activeSelf);
        logic.popExitButton.onClick.Invoke();
        Assert.True(logic.OpTip.activeSelf);
        logic.OpTipClose.onClick.Invoke();
        Assert.False(logic.OpTip.activeSelf);

        MoveToRect label = logic.MoveToRects[0];
        Vector3 home = label.transform.position;
        Transform model = GameObject.Find("Mitochondria").transform;
        GameObject marker = model.Find("Marker0").gameObject;
        // Label 0 dropped on label 1's target is a wrong drop. Part 0's marker shows at the drop
        // point and the expected cue string plays; within 3 seconds the label has eased home and
        // the marker is hidden again.
        Visitor.Drag(label, logic.MoveToRects[1].TargetRects[0].transform.position);
        EngineLoop.Step(0.02f);
        Assert.True(marker.activeSelf);
        // The marker's world position, projected through the sync component's camera, must land on
        // the drop point, so the marker follows the label on screen.
        Near(logic.MoveToRects[1].TargetRects[0].transform.position, logic.MoveToRects[0].GetComponent<ObjectMarkerUISync>().worldCamera.WorldToScreenPoint(marker.transform.position));
        Assert.Contains("错误", Visitor.Playing());
        EngineLoop.Run(3f);
        Near(home, label.transform.position);
        Assert.False(marker.activeSelf);

        // Label i belongs on part i. Each correct drop swaps that part's material from before to
        // after, shows description i and plays the success cue; only the fifth drop (i == 4)
        // reveals step5.
        for (int i = 0; i < 5; i++)
        {
            Renderer part = model.Find("Part" + i).GetComponent<Renderer>();
            Assert.Same(logic.before, part.sharedMaterial);
            Visitor.Drop(logic.MoveToRects[i]);
            Assert.Same(logic.after, part.sharedMaterial);
            Assert.Equal("Description " + i, logic.desPopDes.text);
            Assert.True(logic.Despop.gameObject.activeSelf);
            Assert.Contains("拖动正确", Visitor.Playing());
            Assert.Equal(i == 4, logic.step5.gameObject.activeSelf);
        }

        // The steps are pressed in order: step5 and step55 show descriptions 5 and 6, step6 hides
        // the popup, and the spinner is shown 0.6 s later. Closing page 7 hides the spinner within
        // 2.1 s, and closing page 8 opens page 9.
        logic.step5.onClick.Invoke();
        Assert.Equal("Description 5", logic.desPopDes.text);
        logic.step55.onClick.Invoke();
        Assert.Equal("Description 6", logic.desPopDes.text);
        logic.step6.onClick.Invoke();
        Assert.False(logic.Despop.gameObject.activeSelf);
        EngineLoop.Run(0.6f);
        Assert.True(logic.zhuanquan.gameObject.activeSelf);
        logic.step7.onClick.Invoke();
        Assert.True(logic.page7.activeSelf);
        logic.closestep7.onClick.Invoke();
        EngineLoop.Run(2.1f);
        Assert.False(logic.zhuanquan.gameObject.activeSelf);
        logic.step8.onClick.Invoke();
        Assert.True(logic.page8.activeSelf);
        logic.closestep8.onClick.Invoke();
        Assert.True(logic.page9.activeSelf);
        // On the last page the title pad is hidden.
        Assert.False(titlePad.activeSelf);
    }

    [Fact]
    public void AChangedSafeAreaGivesTheLabelsTheirNewHomes()
    {
        App.Open(8);
        MoveToRect label = Object.FindObjectOfType<Logic_AR_8>().MoveToRects[2];
        // Moving the label and then firing the safe-rect update makes the moved position its home,
        // so a drag to an empty spot eases back there.
        label.transform.position += new Vector3(0, 80);
        NotchSolutionUtility.OnUpdateSafeRect.Invoke();
        Vector3 home = label.transform.position;
        Visitor.Drag(label, new Vector3(1500, 900));
        EngineLoop.Run(3f);
        Near(home, label.transform.position);
    }
}
