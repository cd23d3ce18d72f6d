using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Mobius strip: the pages, the runway picker (a strip of three runways with locks, the second
/// and third locked, and its two arrows), the explanations, the three mouse maps (Animator), the
/// stage clear, failure and victory pages, and the gyroscope on the manager. Each of the three 3D
/// runways carries its MousePlayer and PathAnimator: a straight 24-unit path with the runner
/// (the "Mouse" with its trigger, and the two lanes) and an enemy, and its start and finish
/// scenery.
/// </summary>
public static class MobiusStripMgrScene
{
    public static void Build()
    {
        MobiusStripMgr mgr = I13Kit.Manager<MobiusStripMgr>();
        mgr.gameObject.AddComponent<GyroManager>();
        Transform canvas = mgr.transform;
        I13Kit.Button(I13Kit.Page(canvas, "page_1_Interact").transform, "page_1_InteractExit");
        Transform picker = I13Kit.Page(canvas, "page_2_Start").transform;
        Transform strip = Host.Ui<RectTransform>(picker, "Runway");
        mgr.RunwayUI = Enumerable.Range(0, 3).Select(i => Host.Ui<RectTransform>(strip, "Runway_" + i).transform).ToArray();
        mgr.RunwayTargets = new[] { Vector3.zero, new Vector3(-600, 0, 0), new Vector3(-1200, 0, 0) };
        I13Kit.Button(picker, "LeftBut").onClick.AddListener(() => mgr.ChangeRunway(-1));
        I13Kit.Button(picker, "RightBut").onClick.AddListener(() => mgr.ChangeRunway(1));
        I13Kit.Button(picker, "StartGoBut");
        I13Kit.Page(canvas, "page_3_Game");
        I13Kit.PageButton(canvas, "OpenGame");
        I13Kit.Button(I13Kit.Page(canvas, "StageClear").transform, "StageClearConfirm");
        I13Kit.Button(I13Kit.Page(canvas, "GameFailed").transform, "ToChallenge");
        I13Kit.End(canvas);
        mgr.RunwayObj = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            I8bKit.Node(mgr.RunwayUI[i], "lock").SetActive(i > 0);
            I8bKit.Node(canvas, "Explain_" + (i + 1));
            I8bKit.Node(canvas, "MouseMap_" + i, typeof(Animator));
            mgr.RunwayObj[i] = Runway(i);
        }
    }

    private static Transform Runway(int i)
    {
        GameObject runway = I8bKit.Node(null, "PaoDao_" + i, typeof(MousePlayer), typeof(PathAnimator));
        I8bKit.Node(runway.transform, "StartMen");
        I8bKit.Node(runway.transform, "FinalMen");
        I8bKit.Node(runway.transform, "Enemy", typeof(BoxCollider)).tag = "enemy";
        PathAnimator path = runway.GetComponent<PathAnimator>();
        path.runner = I8bKit.Node(runway.transform, "Runner").transform;
        path.path = new[] { 0, 12, 24 }.Select(z => I8bKit.Node(runway.transform, "Point_" + z).transform).ToArray();
        for (int p = 0; p < 3; p++)
        {
            path.path[p].localPosition = new Vector3(0, 0, p * 12);
        }
        MousePlayer player = runway.GetComponent<MousePlayer>();
        player.pathAnimator = path;
        I8bKit.Node(path.runner, "Mouse", typeof(BoxCollider), typeof(PlayerTrigger)).GetComponent<PlayerTrigger>().TriggerEnter = new UnityEvent();
        player.RouteMouse_1 = I8bKit.Node(path.runner, "RouteMouse_1").transform;
        player.RouteMouse_1.localPosition = Vector3.right;
        player.RouteMouse_2 = I8bKit.Node(path.runner, "RouteMouse_2").transform;
        player.RouteMouse_2.localPosition = -Vector3.right;
        runway.SetActive(false);
        return runway.transform;
    }
}
