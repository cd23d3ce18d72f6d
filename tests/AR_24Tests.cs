/*
 * Drag presses a robot part at its own position, moves it to a point and releases it there, and
 * every drop in the test goes through it. The test checks that a drop before the title pop closes
 * does nothing and that a wrong slot sends the part back home. It then drops each of the four
 * parts near its own slot so they appear on the robot, and after that the dance robot replaces the
 * robot. Start, Dance and Photo lead to taking a photo, which is shown on screen and saved as
 * photo.png under dataPath before Complete opens the end page.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZENRARO;
using static Visitor;

public class AR_24Tests : EngineTest
{
    /// A finger takes the part where it lies and lets it go at the point.
    private static void Drag(int part, Vector2 to)
    {
        var drag = Get<AR_24_Drag>("Contro/Elements/Part" + part);
        // Pressing at the part's own transform position is what makes this part the one taken; one
        // drag event then jumps straight to the target.
        drag.OnPointerDown(new PointerEventData { position = drag.transform.position });
        drag.OnDrag(new PointerEventData { position = to });
        drag.OnPointerUp(new PointerEventData { position = to });
    }

    [Fact]
    public void PartsDroppedOnTheRobotBringTheDancerWhosePhotoIsFramedAndSavedBeforeTheEnd()
    {
        App.Open(24);
        Transform robot = GameObject.Find("Robot").transform, part1 = Ui.Find("Contro/Elements/Part1");
        Vector3 home = part1.position;
        Drag(1, Ui.Find("Contro/Slots/Slot1").position);
        // While the title pop is open the drop has no effect, so the part stays exactly at home.
        Assert.Equal(home, part1.position);

        Click("Contro/PopTitle/Icon/Close");
        EngineLoop.Run(0.5f);
        Assert.False(Shown("Contro/PopTitle"));
        // Part1 dropped 60 above Slot0, which is not its slot, glides back over the next 0.3 s, so
        // it is only checked as near home and stays off the robot.
        Drag(1, Ui.Find("Contro/Slots/Slot0").position + new Vector3(0, 60));
        EngineLoop.Run(0.3f);
        Near(home, part1.position);
        Assert.True(part1.gameObject.activeSelf && !robot.Find("Part1").gameObject.activeSelf);

        for (int i = 0; i < 4; i++)
        {
            // A drop 30 right and 30 up from the slot centre still counts, and only one short step
            // is needed to hide the part and show it on the robot.
            Drag(i, Ui.Find("Contro/Slots/Slot" + i).position + new Vector3(30, 30));
            EngineLoop.Step(0.02f);
            Assert.False(Shown("Contro/Elements/Part" + i));
            Assert.True(robot.Find("Part" + i).gameObject.activeSelf);
            Assert.True(Plays("安装机器人"));
        }
        EngineLoop.Run(1f);
        Assert.False(robot.gameObject.activeSelf || Shown("Contro/Elements"));
        // One second after the fourth part the robot and elements are gone and the dance robot
        // stands at z = -7.5.
        Assert.Equal(-7.5f, GameObject.Find("DanceRobot").transform.position.z);
        Assert.True(Shown("Contro/Start"));

        Click("Contro/Start");
        EngineLoop.Step(0.02f);
        Assert.True(Plays("启动机器人"));
        Click("Contro/Dance");
        // Dance and Photo are tapped at once; half a second later the dancer is three times its
        // size and all three buttons are hidden.
        Click("Contro/Photo");
        EngineLoop.Run(0.5f);
        Assert.Equal(Vector3.one * 3, GameObject.Find("DanceRobot").transform.localScale);
        Assert.False(Shown("Contro/Start") || Shown("Contro/Dance") || Shown("Contro/Photo"));
        Click("Contro/TakePhoto");
        EngineLoop.Run(0.6f);
        Assert.False(Shown("Contro/TakePhoto"));
        RawImage photo = Get<RawImage>("Contro/PhotoArea");
        // The shown photo is as wide as the screen and fully opaque, and the saved file's first
        // four bytes must match the ones listed.
        Assert.Equal(Screen.width, photo.texture.width);
        Assert.Equal(1f, photo.color.a);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Path.Combine(dataPath, "photo.png")).Take(4));

        Click("Contro/Complete");
        EngineLoop.Run(0.5f);
        Assert.False(Shown("Contro/Complete"));
        // Complete hides itself and the end page opens at full scale.
        Assert.Equal(Vector3.one, Object.FindObjectOfType<Game_End>().transform.localScale);
    }
}
