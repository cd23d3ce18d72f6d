/*
 * Lesson 33 opens on a select page with a lantern jigsaw and a jet plane game, and every test
 * starts through Open, which loads the scene and keeps its LanternAndJetMgr in _mgr for all
 * helpers. Click presses a button only after checking that it can be used. The plane helpers
 * combine: StartPlaneGame enters the game, Fly holds the joystick, Coming lists the enemies still
 * above the plane, Into waits frame by frame for a given sequence of enemy kinds and then flies 60
 * left into their lane, and Meet stays there until they hit. Aside flies 60 right out of the lane
 * again, so each Into must be followed by Aside before the next Into.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Visitor;

public class AR_33Tests : EngineTest
{
    /// <summary>
    /// Set by Open and looked up again after a retry reloads the scene; the helpers read it and
    /// fail if Open was not called first.
    /// </summary>
    private LanternAndJetMgr _mgr;

    private void Open()
    {
        App.Open(33);
        _mgr = Object.FindObjectOfType<LanternAndJetMgr>();
    }

    private bool Part(string name)
    {
        // Part reports whether a named piece under the lantern target is active.
        return _mgr.SpllcingLantern_Target.RenvaDexFindChild(name).gameObject.activeSelf;
    }

    /// A visitor taps a button they can see and use.
    private void Click(string name)
    {
        // The button name is the assertion message, so a failure says which button could not be
        // used.
        Assert.True(_mgr.transform.RenvaDexButtonFindChild(name).interactable, name);
        Press(_mgr, name, 0.02f);
    }

    /// The select page's jet button, its intro page, then the game.
    private AR_33_PlanePlayerMgr StartPlaneGame()
    {
        Open();
        Click("PenQiJi_But");
        Assert.True(Shown(_mgr, "page_Plane_Interact"));
        Click("page_1_InteractExit");
        Assert.True(Shown(_mgr, "PlaneGame") && !Shown(_mgr, "page_Plane_Interact"));
        return AR_33_PlanePlayerMgr.Instance;
    }

    /// Holds the joystick past its rim towards offset, full speed that way, for that long.
    private void Fly(Vector2 offset, float seconds)
    {
        JoystickController stick = _mgr.GetComponentInChildren<JoystickController>();
        stick.OnBeginDrag(new PointerEventData { position = new Vector2(100, 100) });
        // One drag from (100, 100) by offset; offsets of 60 or more push past the rim for full
        // speed until the release after the given seconds.
        stick.OnDrag(new PointerEventData { position = new Vector2(100, 100) + offset });
        EngineLoop.Run(seconds);
        stick.OnEndDrag(new PointerEventData { position = new Vector2(100, 100) + offset });
    }

    /// The enemies still coming down their lane, not yet past the plane, lowest first.
    private static AR_33_Enemyitem[] Coming(AR_33_PlanePlayerMgr plane)
    {
        // An enemy counts while it is tagged enemy, its collider is still on and it is above the
        // plane's y minus 110; ascending y puts the nearest one first.
        return Object.FindObjectsOfType<AR_33_Enemyitem>().Where(e => e.CompareTag("enemy") && e.GetComponent<Collider2D>().enabled && e.transform.position.y > plane.transform.position.y - 110).OrderBy(e => e.transform.position.y).ToArray();
    }

    /// From beside the lane, once the next enemies coming are of these kinds in this order, the
    /// first still lead above the plane, flies into the lane in front of them and returns them.
    private AR_33_Enemyitem[] Into(AR_33_PlanePlayerMgr plane, float lead, params AR_33_Enemyitem.EnemyType[] kinds)
    {
        // Up to 36000 frames at 1/60 s, about 600 s, are waited; with lead 120 and the plane at y
        // 200 the first enemy must be above y 320 before the plane moves in.
        for (int frame = 0; frame < 60 * 600; frame++)
        {
            AR_33_Enemyitem[] coming = Coming(plane);
            if (coming.Length >= kinds.Length && coming.Take(kinds.Length).Select(e => e.mEnemyType).SequenceEqual(kinds) && coming[0].transform.position.y > plane.transform.position.y + lead)
            {
                Fly(new Vector2(-60, 0), 0.4f);
                return coming.Take(kinds.Length).ToArray();
            }
            EngineLoop.Step(1f / 60f);
        }
        // If the sequence never comes, the failure message lists the kinds looked for.
        throw new Xunit.Sdk.XunitException("no " + string.Join(", ", kinds));
    }

    /// Flies into the lane in front of the next enemies of these kinds and waits there until they
    /// have touched the plane; returns them.
    private AR_33_Enemyitem[] Meet(AR_33_PlanePlayerMgr plane, params AR_33_Enemyitem.EnemyType[] kinds)
    {
        AR_33_Enemyitem[] met = Into(plane, 120, kinds);
        // Up to 600 frames are waited while any met enemy still exists with its collider on; the
        // null check skips enemies already destroyed.
        for (int frame = 0; frame < 60 * 10 && met.Any(e => e != null && e.GetComponent<Collider2D>().enabled); frame++)
        {
            EngineLoop.Step(1f / 60f);
        }
        return met;
    }

    /// Flies back beside the lane.
    private void Aside()
    {
        Fly(new Vector2(60, 0), 0.4f);
    }

    /// The fire button held for one shot.
    private void Shoot()
    {
        EventTrigger fire = Find(_mgr, "SheJi_But").GetComponent<EventTrigger>();
        // The fire button is held for 0.25 s.
        fire.OnPointerDown(new PointerEventData());
        EngineLoop.Run(0.25f);
        fire.OnPointerUp(new PointerEventData());
    }

    [Fact]
    public void LanternJigsawTheoryTurbineAndEngineStepsLeadBackToTheSelectPage()
    {
        Open();
        Assert.Equal("AR_33", SceneManager.GetActiveScene().name);
        Assert.True(Shown(_mgr, "page_Select"));
        Click("ZouMaoDeng_But");
        Assert.True(Shown(_mgr, "TrottingHorseLamp_Jigsaw") && Shown(_mgr, "Zhou_Target") && Shown(_mgr, "TiShi_1_Text") && Part("Canvas_1"));
        string[] pieces = { "Zhou", "LaZhu", "HuoChai", "WaiZhao" };
        string[] parts = { "SplicingLantern_Ma", "SplicingLantern_LaZhu", "SplicingLantern_LaZhu_Fire" };
        for (int i = 0; i < 3; i++)
        {
            Drop(Find(_mgr, pieces[i]).GetComponent<MoveToRect>());
            // At i = 2 the next target is WaiZhao's, so each of the first three pieces hides its
            // target, shows the next one and shows one lantern part.
            Assert.True(!Shown(_mgr, pieces[i] + "_Target") && Shown(_mgr, pieces[i + 1] + "_Target") && Part(parts[i]));
        }
        Assert.True(Shown(_mgr, "TiShi_3_Text") && !Shown(_mgr, "TiShi_2"));
        Assert.False(Shown(_mgr, "TrottingHorseLamp_Theory_But"));
        Drop(Find(_mgr, "WaiZhao").GetComponent<MoveToRect>());
        Assert.False(Shown(_mgr, "WaiZhao_Target"));
        // The shade piece shows the lampshade and hides the horse and flame parts; the part name
        // keeps its space as written.
        Assert.True(Part("SplicingLantern_ Lampshade") && !Part("SplicingLantern_Ma") && !Part("SplicingLantern_LaZhu_Fire"));

        Click("TrottingHorseLamp_Theory_But");
        Assert.True(Shown(_mgr, "TrottingHorseLamp_Theory") && !Part("Canvas_1"));
        Click("TrottingHorseLamp_Theory_Continue_But");
        Assert.True(!Shown(_mgr, "TrottingHorseLamp_Theory") && Shown(_mgr, "TrottingHorseLamp_PrincipleOfDisplay"));
        Click("ZouMaDeng_But");
        Assert.True(Part("SplicingLantern_ Guang"));
        Assert.True(_mgr.SpllcingLantern_Target.RenvaDexFindChild<Animator>("SplicingLantern_Mayingzi_Anim").enabled);
        Click("RanQiWoLun_But");
        Assert.True(Shown(_mgr, "PrincipleOfDisplay_2_JieShao") && Part("wolun_Jiantou"));
        Assert.True(_mgr.SpllcingLantern_Target.RenvaDexFindChild("WoLun").GetComponentInChildren<Animator>().enabled);
        Click("RanQiLunJi_But");
        Assert.True(Part("FaDongJi_QiLiu"));
        // The engine button turns itself off, and its theory page appears between 1.9 and 2.1 s
        // later.
        Assert.False(_mgr.transform.RenvaDexButtonFindChild("RanQiLunJi_But").interactable);
        EngineLoop.Run(1.9f);
        Assert.False(Shown(_mgr, "Engine_Theory"));
        EngineLoop.Run(0.2f);
        Assert.True(Shown(_mgr, "Engine_Theory"));
        Click("Engine_Theory_Continue_But");
        Assert.True(!Shown(_mgr, "Engine_Theory") && Shown(_mgr, "TrottingHorseLamp_Plane") && !Part("SplicingLantern_ Lampshade"));
        Click("TrottingHorseLamp_Finish");
        // Finish closes the lantern page and returns to the select page.
        Assert.True(!Shown(_mgr, "page_TrottingHorseLamp") && Shown(_mgr, "page_Select"));
    }

    [Fact]
    public void PlaneFliesByJoystickShootsAndAtZeroHealthShowsTheVictoryWithItsTime()
    {
        AR_33_PlanePlayerMgr plane = StartPlaneGame();
        // The plane starts with 5 health.
        Assert.Equal("5", Text(_mgr, "BloodVolume"));
        EngineLoop.Step(0.02f);
        Fly(new Vector2(40, 40), 1f);
        // One second of full speed up and right leaves the plane between x 250 and 350; 4 s more
        // and a 0.5 s rest leave it exactly at the screen centre.
        Assert.InRange(plane.transform.localPosition.x, 250f, 350f);
        Fly(new Vector2(40, 40), 4f);
        EngineLoop.Run(0.5f);
        Vector3 moved = plane.transform.localPosition;
        Assert.Equal(new Vector3(Screen.width / 2, Screen.height / 2, 0), moved);

        EventTrigger fire = Find(_mgr, "SheJi_But").GetComponent<EventTrigger>();
        fire.OnPointerDown(new PointerEventData());
        EngineLoop.Run(0.5f);
        AR_33_Bullet[] bullets = Object.FindObjectsOfType<AR_33_Bullet>();
        // Holding fire 0.5 s gives 2 or 3 bullets, all more than 50 above the plane, and 2.1 s
        // after release none is left.
        Assert.InRange(bullets.Length, 2, 3);
        Assert.Contains("SheJi", Playing());
        Assert.All(bullets, b => Assert.True(b.transform.localPosition.y > moved.y + 50));
        fire.OnPointerUp(new PointerEventData());
        EngineLoop.Run(2.1f);
        Assert.Empty(Object.FindObjectsOfType<AR_33_Bullet>());

        // Down beside the lane the enemies come down, then into it for each enemy plane.
        Fly(new Vector2(-60, -60), 2.8f);
        // Each pass meets one enemy plane and the health text drops from 4 to 0; victory shows
        // only at 0, so the last pass skips Aside.
        for (int health = 4; health >= 0; health--)
        {
            AR_33_Enemyitem enemy = Meet(plane, AR_33_Enemyitem.EnemyType.EnemyPlane)[0];
            Assert.Equal(health.ToString(), Text(_mgr, "BloodVolume"));
            Assert.True(enemy.BaoZha.activeSelf);
            Assert.Equal(health > 0, !Shown(_mgr, "GameVictory"));
            if (health > 0)
            {
                Aside();
            }
        }
        // The victory time has the form 00:0m:ss and lies within 1 s below the running clock.
        Assert.Matches(new Regex(@"^00:0\d:\d\d$"), Text(_mgr, "GameVictory_Time"));
        Assert.InRange((System.TimeSpan.Parse(Text(_mgr, "Clock")) - System.TimeSpan.Parse(Text(_mgr, "GameVictory_Time"))).TotalSeconds, 0, 1);
        Click("ReturnHomePage");
        // The last recorded Java call made by ReturnHomePage must pass Quit as its first argument.
        Assert.Equal("Quit", AndroidJavaObject.calls.Last().args[0]);

        Click("InteractiveEndTryAgain");
        EngineLoop.Run(3f);
        _mgr = Object.FindObjectOfType<LanternAndJetMgr>();
        // Try again reloads the scene after 3 s, so _mgr is looked up again before the select page
        // is checked.
        Assert.True(Shown(_mgr, "page_Select") && !Shown(_mgr, "GameVictory"));
    }

    /// The plane game, the plane down beside the lane the enemies come down, then into it under an
    /// enemy plane to shoot it; returns that enemy.
    private AR_33_Enemyitem UnderAnEnemyPlane()
    {
        AR_33_PlanePlayerMgr plane = StartPlaneGame();
        // Right and down, then straight down, put the plane beside the lane; a lead of 350 leaves
        // room for a shot to reach the enemy plane.
        Fly(new Vector2(60, -60), 0.4f);
        Fly(new Vector2(0, -60), 0.6f);
        return Into(plane, 350, AR_33_Enemyitem.EnemyType.EnemyPlane)[0];
    }

    [Fact]
    public void AnEnemyPlaneScoresOnceThoughLaterShotsReachItWhileItExplodes()
    {
        AR_33_Enemyitem target = UnderAnEnemyPlane();
        EventTrigger fire = Find(_mgr, "SheJi_But").GetComponent<EventTrigger>();
        fire.OnPointerDown(new PointerEventData());
        var exploded = new System.Collections.Generic.HashSet<AR_33_Enemyitem>();
        // Fire is held for 40 of 180 frames before the plane steps aside, and every enemy seen
        // exploding in any frame is gathered.
        for (int frame = 0; frame < 60 * 3; frame++)
        {
            if (frame == 40)
            {
                fire.OnPointerUp(new PointerEventData());
                Aside();
            }
            EngineLoop.Step(1f / 60f);
            exploded.UnionWith(Object.FindObjectsOfType<AR_33_Enemyitem>().Where(e => e.BaoZha != null && e.BaoZha.activeSelf));
        }
        // Three shots: each enemy a shot meets scores once, a power-up as it is granted.
        Assert.Contains(target, exploded);
        int powerUps = int.Parse(Text(_mgr, "Invincible_Text")) + int.Parse(Text(_mgr, "Shotgun_Text"));
        // The grade must be 10 per exploded enemy plus 10 per power-up; for example 2 enemies
        // exploded and 1 shield give 30.
        Assert.Equal((10 * (exploded.Count + powerUps)).ToString(), Text(_mgr, "Grade"));
    }

    [Fact]
    public void ShotEnemiesScoreAndPowerUpsShieldOrSpreadTheShotsForFiveSeconds()
    {
        AR_33_Enemyitem target = UnderAnEnemyPlane();
        AR_33_PlanePlayerMgr plane = AR_33_PlanePlayerMgr.Instance;
        Shoot();
        // The bullet is taken before Aside; one hit gives 10 on both grade texts and untags the
        // target, and 1.1 s later both are destroyed.
        AR_33_Bullet bullet = Object.FindObjectOfType<AR_33_Bullet>();
        Aside();
        Assert.Equal(new[] { "10", "10" }, new[] { Text(_mgr, "Grade"), Text(_mgr, "GameVictory_Grade") });
        Assert.False(target.CompareTag("enemy"));
        EngineLoop.Run(1.1f);
        Assert.True(bullet == null && target == null);

        // The shield power-up comes first, so [1] is the enemy plane it meets; the shield keeps
        // health at 5 and the hit animation off.
        AR_33_Enemyitem foe = Meet(plane, AR_33_Enemyitem.EnemyType.Invincible, AR_33_Enemyitem.EnemyType.EnemyPlane)[1];
        Assert.Equal("1", Text(_mgr, "Invincible_Text"));
        Assert.True(Shown(_mgr, "Invincible_Image") && foe.BaoZha.activeSelf);
        Assert.Equal("5", Text(_mgr, "BloodVolume"));
        Assert.False(plane.GetComponent<Animator>().GetBool("Open"));
        Aside();
        EngineLoop.Run(5.1f);
        Assert.False(Shown(_mgr, "Invincible_Image"));
        // After the 5 s shield, the next enemy plane lowers health to 4 and sets the plane's
        // animator Open.
        Meet(plane, AR_33_Enemyitem.EnemyType.EnemyPlane);
        Assert.Equal("4", Text(_mgr, "BloodVolume"));
        Assert.True(plane.GetComponent<Animator>().GetBool("Open"));
        Aside();

        Meet(plane, AR_33_Enemyitem.EnemyType.Shotgun);
        Assert.Equal("1", Text(_mgr, "Shotgun_Text"));
        Aside();
        Shoot();
        AR_33_Bullet[] volley = Object.FindObjectsOfType<AR_33_Bullet>();
        Assert.Equal(6, volley.Length);
        // With the spread power-up, one shot gives 6 bullets, each flying in a different
        // direction.
        Assert.Equal(6, volley.Select(b => b.transform.up.x).Distinct().Count());
        // A spread bullet may meet a power-up in the lane within its 2 s and start the 5 s again.
        EngineLoop.Run(7.1f);
        Shoot();
        // Once the spread time is over, a shot is a single bullet again.
        Assert.Single(Object.FindObjectsOfType<AR_33_Bullet>());

        // One let pass goes as it leaves the screen at the bottom.
        for (int frame = 0; frame < 60 * 10 && Coming(plane).Length == 0; frame++)
        {
            // Frames pass until some enemy is coming, at most 600.
            EngineLoop.Step(1f / 60f);
        }
        // Last is the enemy highest above the plane; its y is read before each step, so the final
        // y is where it was just before it went.
        AR_33_Enemyitem passing = Coming(plane).Last();
        float y = passing.transform.position.y;
        for (int frame = 0; frame < 60 * 10 && passing != null; frame++)
        {
            y = passing.transform.position.y;
            EngineLoop.Step(1f / 60f);
        }
        Assert.True(passing == null);
        Assert.InRange(y, -60f, -40f);
    }
}
