/*
 * Plays the EyeStructureMgr shooting game through a simulated joystick and collects Unity log
 * messages in _log, so shot results can be checked by message text. Open walks the first pages to
 * the select page. Push drags the JoystickController knob for a number of frames, ShootAt turns a
 * sideways distance into a frame count and fires, and Exercise chooses one exercise, misses once,
 * then hits each of the three targets. One test checks that each exercise unlocks the next; the
 * other checks the limits of the gun, barrel and sight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Visitor;

public class EyeStructureMgrTests : EngineTest
{
    private readonly List<string> _log = new List<string>();
    private EyeStructureMgr _game;
    private JoystickController _stick;

    public EyeStructureMgrTests()
    {
        // The handler stays subscribed for the whole test; Exercise clears the list between
        // exercises.
        Application.logMessageReceived += (message, stack, type) => _log.Add(message);
    }

    /// From the first page through the structure page to the select page.
    private void Open()
    {
        App.OpenGame("EyeStructureMgr");
        _game = Object.FindObjectOfType<EyeStructureMgr>();
        Assert.True(Shown(_game, "page_1_Interact"));
        Press(_game, "page_1_InteractExit");
        Assert.True(Shown(_game, "page_2_JingZhuangTi"));
        Press(_game, "page_2_InteractExit");
        Assert.True(Shown(_game, "page_3_Select"));
    }

    /// Holds the joystick knob pushed by (x, y) for that many frames, then lets go.
    private void Push(float x, float y, int frames)
    {
        _stick = Object.FindObjectOfType<JoystickController>();
        // The drag starts at the origin, so the drag position equals the knob offset.
        _stick.OnBeginDrag(new PointerEventData { position = Vector2.zero });
        _stick.OnDrag(new PointerEventData { position = new Vector2(x, y) });
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Step(1f / 60f);
        }
        // One more frame after release lets the end of the drag take effect before anything is
        // asserted.
        _stick.OnEndDrag(new PointerEventData());
        EngineLoop.Step(1f / 60f);
    }

    /// Steers the sight sideways to x, 2.08 units a frame with the knob 40 out of 50, and shoots.
    private void ShootAt(float x)
    {
        float dx = x - Find(_game, "MiaoZhuanJin").position.x;
        // For example, dx = 52 gives 52 / 2.08 = 25 frames at +40; rounding can leave the sight up
        // to 1.04 units off.
        Push(dx > 0 ? 40 : -40, 0, Mathf.RoundToInt(Mathf.Abs(dx) / 2.08f));
        Press(_game, "ShootBut");
    }

    private void Exercise(string button, string intro)
    {
        Press(_game, button);
        Assert.True(Shown(_game, "page_4_DaQiang") && Shown(_game, intro));
        Assert.False(Shown(_game, "page_3_Select") || Shown(_game, "Hit"));
        // Aiming midway between BaZi_1 and BaZi_2 is expected to miss: the miss message is logged
        // and no Hit appears.
        ShootAt((Find(_game, "BaZi_1").position.x + Find(_game, "BaZi_2").position.x) / 2);
        Assert.Contains("脱靶", _log);
        Assert.False(Shown(_game, "Hit"));
        foreach (string target in new[] { "BaZi_1", "BaZi_2", "BaZi_3" })
        {
            ShootAt(Find(_game, target).position.x);
            Assert.True(Find(_game, target).Find("Hit").gameObject.activeSelf);
        }
        Assert.Contains("打靶子成功", _log);
        // The log is cleared so that the next exercise's miss check cannot pass on an earlier
        // message.
        _log.Clear();
        EngineLoop.Run(1.1f);
        Assert.False(Shown(_game, "page_4_DaQiang"));
    }

    [Fact]
    public void PagesThenThreeShootingExercisesEachUnlockingTheNextReachVictory()
    {
        Open();
        Exercise("ZhengChang_But", "ZhengChang_JieShao");
        // After the first exercise JinShiJieSuo is hidden and YuanShiJieSuo is still shown; the
        // second exercise hides YuanShiJieSuo as well.
        Assert.True(Shown(_game, "page_3_Select") && !Shown(_game, "JinShiJieSuo") && Shown(_game, "YuanShiJieSuo"));
        Exercise("JinShi_But", "JineShiPlane");
        Assert.True(Shown(_game, "page_3_Select") && !Shown(_game, "YuanShiJieSuo"));
        Exercise("YuanShi_But", "YuanShiPlane");
        Assert.False(Shown(_game, "JineShiPlane"));
        Assert.True(Shown(_game, "GameVictory"));
        Assert.False(Object.FindObjectOfType<MainPad>().TitlePad.activeSelf);
    }

    [Fact]
    public void JoystickMovesTheGunAndTiltsItWithTheSightWithinTheirRanges()
    {
        Open();
        Press(_game, "ZhengChang_But");
        Transform gun = Find(_game, "QiangZhi"), barrel = Find(_game, "JiQiang"), sight = Find(_game, "MiaoZhuanJin");
        // A diagonal push leaves the gun at the origin and the barrel at 10 degrees.
        Push(20, 20, 30);
        Assert.Equal(Vector3.zero, gun.localPosition);
        Assert.Equal(10, barrel.localEulerAngles.x, 3);

        // One frame at y 40 tilts the barrel by 0.64 degrees and moves the sight by 6.4 units, 10
        // units per degree. Longer pushes clamp at 0 degrees with the sight at 100, and at 20
        // degrees with the sight at -100.
        Push(0, 40, 1);
        Assert.Equal(10 - 0.64f, barrel.localEulerAngles.x, 3);
        Assert.Equal(6.4f, sight.localPosition.y, 3);
        Push(0, 40, 30);
        Assert.Equal(0, barrel.localEulerAngles.x, 3);
        Assert.Equal(100, sight.localPosition.y, 3);
        Push(0, -40, 40);
        Assert.Equal(20, barrel.localEulerAngles.x, 3);
        Assert.Equal(-100, sight.localPosition.y, 3);
        // Sixty frames to the left clamp the gun's x at -100.
        Push(-40, 0, 60);
        Assert.Equal(-100, gun.localPosition.x, 3);
    }
}
