using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Mobius strip: the pages, the runway picker (a strip of three runways with locks, the second
/// and third locked, and its two arrows), the explanations, the three mouse maps (Animator), the
/// stage clear, failure and victory pages, and the gyroscope on the manager. Each of the three 3D
/// runways carries its MousePlayer and PathAnimator: a straight 24-unit path with the runner
/// (the "Mouse" with its trigger, and the two lanes), an enemy narrower than a lane on the left
/// lane 6 units on, and its start and finish scenery.
/// </summary>
public static class MobiusStripMgrScene
{
    public static void Build()
    {
        MobiusStripMgr mgr = SceneKit.Manager<MobiusStripMgr>();
        mgr.gameObject.AddComponent<GyroManager>();
        Transform canvas = mgr.transform;
        SceneKit.Page(canvas, "page_1_Interact", "page_1_InteractExit");
        Transform picker = SceneKit.Page(canvas, "page_2_Start").transform;
        Transform strip = Host.Ui<RectTransform>(picker, "Runway");
        mgr.RunwayUI = Enumerable.Range(0, 3).Select(i => Host.Ui<RectTransform>(strip, "Runway_" + i).transform).ToArray();
        mgr.RunwayTargets = new[] { Vector3.zero, new Vector3(-600, 0, 0), new Vector3(-1200, 0, 0) };
        SceneKit.Button(picker, "LeftBut").onClick.AddListener(() => mgr.ChangeRunway(-1));
        SceneKit.Button(picker, "RightBut").onClick.AddListener(() => mgr.ChangeRunway(1));
        SceneKit.Button(picker, "StartGoBut");
        SceneKit.Page(canvas, "page_3_Game");
        SceneKit.PageButton(canvas, "OpenGame");
        SceneKit.Page(canvas, "StageClear", "StageClearConfirm");
        SceneKit.Page(canvas, "GameFailed", "ToChallenge");
        SceneKit.Victory(canvas);
        mgr.RunwayObj = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            SceneKit.Node(mgr.RunwayUI[i], "lock").SetActive(i > 0);
            SceneKit.Node(canvas, "Explain_" + (i + 1));
            SceneKit.Node(canvas, "MouseMap_" + i, typeof(Animator));
            mgr.RunwayObj[i] = Runway(i);
        }
    }

    private static Transform Runway(int i)
    {
        GameObject runway = SceneKit.Node(null, "PaoDao_" + i, typeof(MousePlayer), typeof(PathAnimator));
        SceneKit.Node(runway.transform, "StartMen");
        SceneKit.Node(runway.transform, "FinalMen");
        Transform enemy = SceneKit.Part<BoxCollider>(runway.transform, "Enemy", new Vector3(-1, 0, 6)).transform;
        enemy.tag = "enemy";
        enemy.localScale = new Vector3(0.5f, 1, 1);
        PathAnimator path = runway.GetComponent<PathAnimator>();
        path.runner = SceneKit.Node(runway.transform, "Runner").transform;
        path.path = new[] { 0, 12, 24 }.Select(z => SceneKit.Node(runway.transform, "Point_" + z).transform).ToArray();
        for (int p = 0; p < 3; p++)
        {
            path.path[p].localPosition = new Vector3(0, 0, p * 12);
        }
        MousePlayer player = runway.GetComponent<MousePlayer>();
        player.pathAnimator = path;
        GameObject mouse = SceneKit.Node(path.runner, "Mouse", typeof(BoxCollider), typeof(PlayerTrigger));
        mouse.GetComponent<BoxCollider>().isTrigger = true;
        mouse.GetComponent<PlayerTrigger>().TriggerEnter = new UnityEvent();
        player.RouteMouse_1 = SceneKit.Node(path.runner, "RouteMouse_1").transform;
        player.RouteMouse_1.localPosition = Vector3.right;
        player.RouteMouse_2 = SceneKit.Node(path.runner, "RouteMouse_2").transform;
        player.RouteMouse_2.localPosition = -Vector3.right;
        runway.SetActive(false);
        return runway.transform;
    }
}
