/*
 * Drives exhibit 11 through App.Open and checks its controller's objects after clicks, taps and
 * timed engine runs. Intro brings the exhibit up to the two colour buttons and sets the shared
 * field c, so each fact must call it before Demo. Demo plays one colour's scene and presses its
 * question's answer twice. The facts chain these to reach the end screen, and check that a second
 * colour is ignored while a demo runs and that a repeated colour counts once.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENRARO;
using static Visitor;

public class AR_11Tests : EngineTest
{
    private AR_11_Contro c;

    /// Opens the exhibit, closes the intro and taps the screen once pop2 is in.
    private void Intro()
    {
        App.Open(11);
        c = Object.FindObjectOfType<AR_11_Contro>();
        Assert.Equal(Vector3.one, c.pop1.localScale);
        Click(c.pop1.GetChild(0).GetChild(1));
        EngineLoop.Run(1f);
        Assert.True(c.display.GetChild(1).gameObject.activeSelf && c.display.GetChild(1).GetComponent<Animator>().enabled);
        Assert.False(c.red.gameObject.activeSelf);
        // A press held for one 0.02 s step and then released is the screen tap; 0.5 s later the
        // colour buttons and the finger must show.
        Input.SetMouseButton(0, true);
        EngineLoop.Step(0.02f);
        Input.SetMouseButton(0, false);
        EngineLoop.Run(0.5f);
        Assert.True(c.red.gameObject.activeSelf && c.blue.gameObject.activeSelf && c.finger.gameObject.activeSelf);
    }

    /// One colour: its scene and tap point, the ambulance with its sound, then its question, whose
    /// answer takes no press while the question bounces in.
    private void Demo(Button colour, Transform scene, string sound, int question, float wait)
    {
        Click(colour.transform);
        Assert.True(scene.gameObject.activeSelf && c.point.activeSelf);
        Click(c.point.transform);
        Assert.Contains("Sfx0:" + sound, ToolkitHost.Playing());
        Transform asked = c.pop3.GetChild(question);
        // For red, wait is 3.3: the question is checked 3.2 s after the tap, first pressed at 3.4
        // s while it still bounces in, and pressed again at 3.7 s, once it shows larger than full
        // scale.
        EngineLoop.Run(wait - 0.1f);
        Assert.False(asked.gameObject.activeSelf && asked.localScale.x > 1f);
        EngineLoop.Run(0.2f);
        Press(asked.GetChild(0).GetComponent<Button>());
        EngineLoop.Run(0.3f);
        Assert.True(asked.gameObject.activeSelf && asked.localScale.x > 1f);
        Press(asked.GetChild(0).GetComponent<Button>());
        EngineLoop.Run(0.4f);
    }

    [Fact]
    public void RedAndBlueAmbulancesThenTheDopplerExplanationLeadToTheEndScreen()
    {
        Intro();
        Demo(c.red, c.hongYi, "救护车-低", 0, 3.3f);
        // duopule stays hidden until both colours have been shown.
        Assert.False(c.duopule.gameObject.activeSelf);
        Demo(c.blue, c.lanYi, "救护车-高", 1, 5.5f);
        Assert.True(c.duopule.gameObject.activeSelf);

        Click(c.duopule.transform);
        EngineLoop.Run(0.5f);
        Transform explanation = c.pop3.GetChild(2);
        Assert.True(explanation.gameObject.activeSelf);
        Click(explanation.GetChild(0));
        Assert.Equal("关闭", explanation.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.True(explanation.GetChild(1).gameObject.activeSelf);
        Click(explanation.GetChild(0));
        // The end screen is still short of full scale 0.9 s after the explanation closes, and
        // reaches it by 1.4 s.
        EngineLoop.Run(0.9f);
        Assert.NotEqual(Vector3.one, Game_End.Instance.transform.localScale);
        EngineLoop.Run(0.5f);
        Assert.Equal(Vector3.one, Game_End.Instance.transform.localScale);
        Assert.Contains("游戏胜利", Visitor.Playing());
    }

    [Fact]
    public void WhileADemoRunsTheOtherColourIsIgnoredAndARepeatedColourCountsOnce()
    {
        Intro();
        Click(c.red.transform);
        // Blue is clicked while red's scene is up, so only the red scene shows.
        Click(c.blue.transform);
        Assert.True(c.hongYi.gameObject.activeSelf);
        Assert.False(c.lanYi.gameObject.activeSelf);
        EngineLoop.Run(0.1f);
        Demo(c.red, c.hongYi, "救护车-低", 0, 3.3f);
        Demo(c.red, c.hongYi, "救护车-低", 0, 3.3f);
        // Red twice counts as one colour, so duopule does not appear.
        Assert.False(c.duopule.gameObject.activeSelf);
    }
}
