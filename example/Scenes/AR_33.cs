using System.Linq;
using RenvaDex.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// AR_33, lantern and jet: the lantern model with its parts, and on the canvas (LanternAndJetMgr)
/// the select page, the lantern pages (jigsaw pieces, their targets and tips, theory, principle with
/// the lantern, turbine and engine buttons, engine theory, plane intro), the plane page, the plane
/// game (joystick, fire button, plane with its muzzles, enemy spawner above the screen and its three
/// kinds, the edge below the screen, the counters) and the victory page.
/// </summary>
public static class AR_33Scene
{
    public static void Build()
    {
        RectTransform canvas = Host.Canvas("AR_33");
        LanternAndJetMgr mgr = canvas.gameObject.AddComponent<LanternAndJetMgr>();
        mgr.SpllcingLantern_Target = Lantern();

        Transform select = Page(canvas, "page_Select");
        Host.Ui<Button>(select, "ZouMaoDeng_But");
        Host.Ui<Button>(select, "PenQiJi_But");
        Transform lamp = Page(canvas, "page_TrottingHorseLamp");
        Transform jigsaw = Page(lamp, "TrottingHorseLamp_Jigsaw");
        string[] pieces = { "Zhou", "LaZhu", "HuoChai", "WaiZhao" };
        for (int i = 0; i < pieces.Length; i++)
        {
            MoveToRectReceiver target = Page(jigsaw, pieces[i] + "_Target").gameObject.AddComponent<MoveToRectReceiver>();
            target.receiveIds = new[] { i };
            SceneKit.Piece(jigsaw, pieces[i], SceneKit.OnScreen(360 + 400 * i, 150), i, target).onComplete.AddListener(mgr.SplicingLantern);
        }
        for (int i = 1; i <= 3; i++)
        {
            Host.Ui<RectTransform>(jigsaw, "TiShi_" + i).gameObject.SetActive(false);
            Page(jigsaw, "TiShi_" + i + "_Text");
        }
        PageButton(lamp, "TrottingHorseLamp_Theory_But");
        Host.Ui<Button>(Page(lamp, "TrottingHorseLamp_Theory"), "TrottingHorseLamp_Theory_Continue_But");
        Transform principle = Page(lamp, "TrottingHorseLamp_PrincipleOfDisplay");
        PageButton(principle, "ZouMaDeng_But");
        PageButton(principle, "RanQiWoLun_But");
        PageButton(principle, "RanQiLunJi_But");
        Page(principle, "PrincipleOfDisplay_2_JieShao");
        Host.Ui<Button>(Page(lamp, "Engine_Theory"), "Engine_Theory_Continue_But");
        Host.Ui<Button>(Page(lamp, "TrottingHorseLamp_Plane"), "TrottingHorseLamp_Finish");
        Host.Ui<Button>(Page(canvas, "page_Plane_Interact"), "page_1_InteractExit");

        Transform game = Page(canvas, "PlaneGame");
        JoystickController joystick = Host.Ui<JoystickController>(game, "Joystick");
        joystick.Joystick = Host.Ui<RectTransform>(joystick.transform, "Knob");
        AR_33_PlanePlayerMgr plane = Host.Ui<AR_33_PlanePlayerMgr>(game, "AR_33_PlanePlayerMgr");
        plane.tag = "Player";
        plane.gameObject.AddComponent<PolygonCollider2D>();
        plane.gameObject.AddComponent<Animator>();
        // The muzzles fan out: the first fires straight ahead, the others by turns right and left.
        plane.FireBullets = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            float side = (i % 2 == 0 ? -1 : 1) * ((i + 1) / 2);
            plane.FireBullets[i] = Host.Ui<RectTransform>(plane.transform, "FireBullet" + i);
            plane.FireBullets[i].localPosition = new Vector3(side * 10f, 0f, 0f);
            plane.FireBullets[i].localEulerAngles = new Vector3(0f, 0f, -side * 10f);
        }
        GameObject fire = Host.Ui<Image>(game, "SheJi_But").gameObject;
        SceneKit.On(fire, EventTriggerType.PointerDown, () => plane.SetContinueToShoot(true));
        SceneKit.On(fire, EventTriggerType.PointerUp, () => plane.SetContinueToShoot(false));
        plane.Bullet = EngineLoop.Prefab("Bullet", bullet =>
        {
            bullet.AddComponent<RectTransform>();
            bullet.tag = "Player";
            bullet.AddComponent<PolygonCollider2D>().isTrigger = true;
            bullet.AddComponent<AR_33_Bullet>().rigidbody2D = bullet.AddComponent<Rigidbody2D>();
        }).transform;
        plane.ShootInterval = 0.2f;
        plane.SheJiAudio = SceneKit.Player(plane.transform, "SheJiAudio", "SheJi", TrackType.Sfx);
        Host.Ui<Image>(plane.transform, "Invincible_Image").gameObject.SetActive(false);
        plane.Grade_textMeshPro = SceneKit.Text(game, "Grade", "0");
        plane.bloodVolume_textMeshPro = SceneKit.Text(game, "BloodVolume", "0");
        plane.m_ClockText = SceneKit.Text(game, "Clock", "0");
        SceneKit.Text(game, "Invincible_Text", "0");
        SceneKit.Text(game, "Shotgun_Text", "0");
        AR_33_EnemyMgr enemies = Host.Ui<AR_33_EnemyMgr>(game, "EnemyMgr");
        enemies.transform.localPosition = new Vector3(0, 600, 0);
        enemies.Enemyitem = new[] { AR_33_Enemyitem.EnemyType.EnemyPlane, AR_33_Enemyitem.EnemyType.Invincible, AR_33_Enemyitem.EnemyType.Shotgun }.Select(Enemy).ToArray();
        PolygonCollider2D bottom = Host.Ui<PolygonCollider2D>(game, "Bottom");
        bottom.tag = "Finish";
        bottom.transform.localPosition = new Vector3(0, -Screen.height / 2 - 150, 0);
        ((RectTransform)bottom.transform).sizeDelta = new Vector2(Screen.width, 100);

        Transform victory = Page(canvas, "GameVictory");
        plane.GameVictory_Grade = SceneKit.Text(victory, "GameVictory_Grade", "0");
        plane.GameVictory_Time = SceneKit.Text(victory, "GameVictory_Time", "0");
        Host.Ui<Button>(victory, "InteractiveEndTryAgain");
        Host.Ui<Button>(victory, "ReturnHomePage");
    }

    /// <summary>
    /// The lantern model: its canvas, the parts the jigsaw brings in (hidden), light, airflow,
    /// turbine arrow, and the animators of the horses, the shadow and the turbine (off).
    /// </summary>
    private static Transform Lantern()
    {
        Transform lantern = new GameObject("SplicingLantern").transform;
        foreach (string part in new[] { "Canvas_1", "SplicingLantern_ Guang", "wolun_Jiantou", "FaDongJi_QiLiu", "SplicingLantern_ Lampshade", "SplicingLantern_Ma", "SplicingLantern_LaZhu", "SplicingLantern_LaZhu_Fire" })
        {
            GameObject go = new GameObject(part);
            go.transform.SetParent(lantern);
            go.SetActive(false);
        }
        Transform woLun = new GameObject("WoLun").transform;
        woLun.SetParent(lantern);
        string[] animators = { "SplicingLantern_Mayingzi_Anim", "SplicingLantern_MaAnim", "WoLun_Anim" };
        Transform[] parents = { lantern, lantern, woLun };
        for (int i = 0; i < 3; i++)
        {
            Animator animator = new GameObject(animators[i]).AddComponent<Animator>();
            animator.transform.SetParent(parents[i]);
            animator.enabled = false;
        }
        return lantern;
    }

    /// <summary>
    /// A flying object of one kind, tagged "enemy", a trigger pushed down by its body across the
    /// screen in a few seconds; an enemy plane has its explosion (hidden).
    /// </summary>
    private static AR_33_Enemyitem Enemy(AR_33_Enemyitem.EnemyType type)
    {
        return EngineLoop.Prefab(type.ToString(), enemy =>
        {
            enemy.AddComponent<RectTransform>();
            enemy.tag = "enemy";
            enemy.AddComponent<Rigidbody2D>();
            enemy.AddComponent<PolygonCollider2D>().isTrigger = true;
            AR_33_Enemyitem item = enemy.AddComponent<AR_33_Enemyitem>();
            item.mEnemyType = type;
            item.Speed = 200;
            item.Grade = 10;
            if (type == AR_33_Enemyitem.EnemyType.EnemyPlane)
            {
                item.BaoZha = new GameObject("BaoZha");
                item.BaoZha.transform.SetParent(enemy.transform);
                item.BaoZha.SetActive(false);
            }
        }).GetComponent<AR_33_Enemyitem>();
    }

    /// <summary>
    /// A part shown and hidden by its ShowHide (Active type), hidden at the start.
    /// </summary>
    private static Transform Page(Transform parent, string name)
    {
        ShowHide page = Host.Ui<ShowHide>(parent, name);
        page.playOnAwake = false;
        page.gameObject.SetActive(false);
        return page.transform;
    }

    private static void PageButton(Transform parent, string name)
    {
        Page(parent, name).gameObject.AddComponent<Button>();
    }
}
