/*
 * Drives the Game_27 scene through the test harness by pressing named buttons, advancing simulated
 * time and feeding gyro and touch input, then checking Game27Main's fields, the main camera and
 * the RotateObj transform. The first test walks the shape carousel, the viewpoint toggle and the
 * start and finish buttons in one sequence, so each assertion depends on the state the earlier
 * steps left. The second test checks one-finger drags on their own.
 */
using Game27;
using UnityEngine;
using Xunit;

public class Game_27Tests : EngineTest
{
    [Fact]
    public void ShapesStepViewpointsSwitchAndTheThirdMoveShowsFinish()
    {
        App.OpenGame("Game_27");
        Game27Main game = Object.FindObjectOfType<Game27Main>();
        Transform ui = game.transform.parent;
        Transform camera = Camera.main.transform;
        // Before any press the first-show panel is at full scale.
        Assert.Equal(Vector3.one, game.FirstShow.localScale);

        // After NextBtn and 0.6 s, shape 1 sits at the origin and shape 0 is hidden. The intro
        // text is a colour-tagged prefix followed by the Alljieshao entry, and both title sprites
        // follow the same index.
        Visitor.Press(ui, "NextBtn");
        EngineLoop.Run(0.6f);
        Assert.Equal(Vector3.zero, game.AllBall[1].localPosition);
        Assert.False(game.AllBall[0].gameObject.activeSelf);
        Assert.Equal("<color=#00000000>一二</color>" + game.Alljieshao[1], game.jieshao.text);
        Assert.Equal(game.titlename[1], game.title.sprite);
        Assert.Equal(game.Entitle[1], game.entitle.sprite);
        // The first LastBtn is the second move and leaves FinishBtn hidden. The second is the
        // third move, which shows it. Afterwards shape 2 is the only one of the first three that
        // is active, so stepping back from shape 0 wraps to shape 2.
        Visitor.Press(ui, "LastBtn");
        Assert.False(game.FinishBtn.activeSelf);
        Visitor.Press(ui, "LastBtn");
        Assert.True(game.FinishBtn.activeSelf);
        EngineLoop.Run(0.6f);
        Assert.True(game.AllBall[2].gameObject.activeSelf);
        Assert.False(game.AllBall[0].gameObject.activeSelf || game.AllBall[1].gameObject.activeSelf);
        Assert.Equal(game.titlename[2], game.title.sprite);

        // A tilted gyro attitude turns the camera away from identity within one step while
        // GyroController is enabled.
        Input.gyro.attitude = Quaternion.Euler(0, 0, 30);
        EngineLoop.Step(0.02f);
        Assert.NotEqual(Quaternion.identity, camera.rotation);
        // The first ShijiaoBtn moves the camera onto MoveDingPos and disables gyro control. The
        // second puts it back at (0, 1, -10) with identity rotation and re-enables it.
        Visitor.Press(ui, "ShijiaoBtn");
        EngineLoop.Run(0.6f);
        Assert.Equal(game.MoveDingPos.position, camera.position);
        Assert.True(game.MoveDingPos.rotation == camera.rotation);
        Assert.False(camera.GetComponent<GyroController>().enabled);
        Visitor.Press(ui, "ShijiaoBtn");
        EngineLoop.Run(0.6f);
        Assert.Equal(new Vector3(0, 1, -10), camera.position);
        Assert.True(Quaternion.identity == camera.rotation);
        Assert.True(camera.GetComponent<GyroController>().enabled);
        // StartBtn on the first-show panel hides that panel and switches the gyro control off
        // again.
        Visitor.Press(game.FirstShow, "StartBtn");
        Assert.False(camera.GetComponent<GyroController>().enabled);
        Assert.False(game.FirstShow.gameObject.activeSelf);

        // After FinishBtn the title pad reports as hidden.
        Visitor.Press(ui, "FinishBtn");
        Assert.False(Visitor.TitlePad());
    }

    [Fact]
    public void DraggingOneFingerTurnsTheShapes()
    {
        App.OpenGame("Game_27");
        Transform shapes = Object.FindObjectOfType<RotateObj>().transform;

        // A Began touch does not turn the shapes even with a 16-pixel x delta. Only the next Moved
        // touch with the same delta turns them, to 358 degrees about y.
        Input.touches.Add(new Touch { phase = TouchPhase.Began, deltaPosition = new Vector2(16, 0) });
        EngineLoop.Step(0.02f);
        Assert.Equal(Quaternion.identity, shapes.rotation);
        Input.touches[0] = new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(16, 0) };
        EngineLoop.Step(0.02f);
        Assert.Equal(358f, shapes.eulerAngles.y, 2);
    }
}
