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
    private LanternAndJetMgr _mgr;

    private void Open()
    {
        App.Open(33);
        _mgr = Object.FindObjectOfType<LanternAndJetMgr>();
    }

    private bool Part(string name)
    {
        return _mgr.SpllcingLantern_Target.RenvaDexFindChild(name).gameObject.activeSelf;
    }

    /// A visitor taps a button they can see and use.
    private void Click(string name)
    {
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

    /// Two colliders meet: the engine tells both objects.
    private static void Touch(Component a, Component b)
    {
        a.gameObject.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
        b.gameObject.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
    }

    /// Runs until an enemy of that kind flies, still "enemy" and touchable, and returns it.
    private static AR_33_Enemyitem Next(AR_33_Enemyitem.EnemyType type)
    {
        for (int frame = 0; frame < 60 * 120; frame++)
        {
            AR_33_Enemyitem enemy = Object.FindObjectsOfType<AR_33_Enemyitem>().FirstOrDefault(e => e.mEnemyType == type && e.CompareTag("enemy") && e.GetComponent<Collider2D>().enabled);
            if (enemy != null)
            {
                return enemy;
            }
            EngineLoop.Step(1f / 60f);
        }
        throw new Xunit.Sdk.XunitException("no " + type);
    }

    /// Fire held for one shot.
    private static void Shoot(AR_33_PlanePlayerMgr plane)
    {
        plane.SetContinueToShoot(true);
        EngineLoop.Run(0.25f);
        plane.SetContinueToShoot(false);
    }

    [Fact]
    public void LanternJigsawTheoryTurbineAndEngineStepsLeadBackToTheSelectPage()
    {
        Open();
        Assert.Equal("AR_33", SceneManager.GetActiveScene().name);
        Assert.True(Shown(_mgr, "page_Select"));
        Click("ZouMaoDeng_But");
        Assert.True(Shown(_mgr, "TrottingHorseLamp_Jigsaw") && Shown(_mgr, "Zhou_Target") && Shown(_mgr, "TiShi_1_Text") && Part("Canvas_1"));
        string[] targets = { "Zhou_Target", "LaZhu_Target", "HuoChai_Target", "WaiZhao_Target" };
        string[] parts = { "SplicingLantern_Ma", "SplicingLantern_LaZhu", "SplicingLantern_LaZhu_Fire" };
        for (int i = 0; i < 3; i++)
        {
            _mgr.SplicingLantern();
            Assert.True(!Shown(_mgr, targets[i]) && Shown(_mgr, targets[i + 1]) && Part(parts[i]));
        }
        Assert.True(Shown(_mgr, "TiShi_3_Text") && !Shown(_mgr, "TiShi_2"));
        Assert.False(Shown(_mgr, "TrottingHorseLamp_Theory_But"));
        _mgr.SplicingLantern();
        Assert.False(Shown(_mgr, "WaiZhao_Target"));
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
        Assert.False(_mgr.transform.RenvaDexButtonFindChild("RanQiLunJi_But").interactable);
        EngineLoop.Run(1.9f);
        Assert.False(Shown(_mgr, "Engine_Theory"));
        EngineLoop.Run(0.2f);
        Assert.True(Shown(_mgr, "Engine_Theory"));
        Click("Engine_Theory_Continue_But");
        Assert.True(!Shown(_mgr, "Engine_Theory") && Shown(_mgr, "TrottingHorseLamp_Plane") && !Part("SplicingLantern_ Lampshade"));
        Click("TrottingHorseLamp_Finish");
        Assert.True(!Shown(_mgr, "page_TrottingHorseLamp") && Shown(_mgr, "page_Select"));
    }

    [Fact]
    public void PlaneFliesByJoystickShootsAndAtZeroHealthShowsTheVictoryWithItsTime()
    {
        AR_33_PlanePlayerMgr plane = StartPlaneGame();
        Assert.Equal("5", Text(_mgr, "BloodVolume"));
        JoystickController stick = _mgr.GetComponentInChildren<JoystickController>();
        EngineLoop.Step(0.02f);
        stick.OnBeginDrag(new PointerEventData { position = new Vector2(100, 100) });
        stick.OnDrag(new PointerEventData { position = new Vector2(140, 140) });
        EngineLoop.Run(1f);
        Assert.InRange(plane.transform.localPosition.x, 250f, 350f);
        EngineLoop.Run(4f);
        stick.OnEndDrag(new PointerEventData { position = new Vector2(140, 140) });
        EngineLoop.Run(0.5f);
        Vector3 moved = plane.transform.localPosition;
        Assert.Equal(new Vector3(Screen.width / 2, Screen.height / 2, 0), moved);

        plane.SetContinueToShoot(true);
        EngineLoop.Run(0.5f);
        AR_33_Bullet[] bullets = Object.FindObjectsOfType<AR_33_Bullet>();
        Assert.InRange(bullets.Length, 2, 3);
        Assert.Contains("SheJi", Playing());
        Assert.All(bullets, b => Assert.True(b.transform.localPosition.y > moved.y + 50));
        plane.SetContinueToShoot(false);
        EngineLoop.Run(2.1f);
        Assert.Empty(Object.FindObjectsOfType<AR_33_Bullet>());

        for (int health = 4; health >= 0; health--)
        {
            AR_33_Enemyitem enemy = Next(AR_33_Enemyitem.EnemyType.EnemyPlane);
            float y = enemy.transform.position.y;
            EngineLoop.Run(0.2f);
            Assert.True(enemy.transform.position.y < y);
            Touch(plane, enemy);
            Assert.Equal(health.ToString(), Text(_mgr, "BloodVolume"));
            Assert.True(enemy.BaoZha.activeSelf);
            Assert.Equal(health > 0, !Shown(_mgr, "GameVictory"));
        }
        Assert.Matches(new Regex(@"^00:0\d:\d\d$"), Text(_mgr, "GameVictory_Time"));
        Assert.Equal(Text(_mgr, "Clock"), Text(_mgr, "GameVictory_Time"));
        Click("ReturnHomePage");
        Assert.Equal("Quit", AndroidJavaObject.calls.Last().args[0]);

        Click("InteractiveEndTryAgain");
        EngineLoop.Run(3f);
        _mgr = Object.FindObjectOfType<LanternAndJetMgr>();
        Assert.True(Shown(_mgr, "page_Select") && !Shown(_mgr, "GameVictory"));
    }

    [Fact]
    public void ShotEnemiesScoreAndPowerUpsShieldOrSpreadTheShotsForFiveSeconds()
    {
        AR_33_PlanePlayerMgr plane = StartPlaneGame();
        AR_33_Enemyitem target = Next(AR_33_Enemyitem.EnemyType.EnemyPlane);
        Shoot(plane);
        AR_33_Bullet bullet = Object.FindObjectOfType<AR_33_Bullet>();
        Touch(bullet, target);
        Assert.Equal(new[] { "10", "10" }, new[] { Text(_mgr, "Grade"), Text(_mgr, "GameVictory_Grade") });
        Assert.False(target.CompareTag("enemy"));
        EngineLoop.Run(1.1f);
        Assert.True(bullet == null && target == null);

        AR_33_Enemyitem foe = Next(AR_33_Enemyitem.EnemyType.EnemyPlane);
        Touch(plane, Next(AR_33_Enemyitem.EnemyType.Invincible));
        Assert.Equal("1", Text(_mgr, "Invincible_Text"));
        Assert.True(Shown(_mgr, "Invincible_Image"));
        Touch(plane, foe);
        Assert.Equal("5", Text(_mgr, "BloodVolume"));
        Assert.False(plane.GetComponent<Animator>().GetBool("Open"));
        EngineLoop.Run(5.1f);
        Assert.False(Shown(_mgr, "Invincible_Image"));
        Touch(plane, Next(AR_33_Enemyitem.EnemyType.EnemyPlane));
        Assert.Equal("4", Text(_mgr, "BloodVolume"));
        Assert.True(plane.GetComponent<Animator>().GetBool("Open"));

        Touch(plane, Next(AR_33_Enemyitem.EnemyType.Shotgun));
        Assert.Equal("1", Text(_mgr, "Shotgun_Text"));
        Shoot(plane);
        Assert.Equal(6, Object.FindObjectsOfType<AR_33_Bullet>().Length);
        EngineLoop.Run(5.1f);
        Shoot(plane);
        Assert.Single(Object.FindObjectsOfType<AR_33_Bullet>());

        AR_33_Enemyitem passing = Next(AR_33_Enemyitem.EnemyType.EnemyPlane);
        Touch(passing, _mgr.transform.RenvaDexFindChild("Bottom"));
        EngineLoop.Step(0.02f);
        Assert.True(passing == null);
    }
}
