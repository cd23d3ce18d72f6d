using RenvaDex.Game;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// AR_21 ski: the pages (the warm-up page fades, so its show begins with an event), the prepare
/// and route animators, the score texts, the button sound, the gyroscope on the manager; the
/// skier (NavMeshAgent, Animator) with its "Player" target and two lanes, the finish 40 units
/// ahead, the camera, and three coins worth 10 with their sound, on the left, right and left lane.
/// </summary>
public static class AR_21Scene
{
    public static void Build()
    {
        SkiTrainingMachineMgr mgr = SceneKit.Manager<SkiTrainingMachineMgr>();
        mgr.gameObject.AddComponent<GyroManager>();
        Transform canvas = mgr.transform;
        SceneKit.Page(canvas, "page_1_Interact", "page_1_InteractExit");
        Host.Ui<CanvasGroup>(canvas, "page_2_HuoXue").gameObject.AddComponent<ShowHide>().showHideType = ShowHide.ShowHideType.ActiveCanvasFade;
        Host.Ui<Animator>(canvas, "PrepareAnim");
        Host.Ui<Animator>(canvas, "PlayerRoute");
        SceneKit.Page(canvas, "LuXianJingDu");
        foreach (string text in new[] { "JiaFen", "Grade", "JieShuMianBan_Text" })
        {
            SceneKit.Text(canvas, text);
        }
        SceneKit.Player(canvas, "buttonAudio", "buttonAudio");
        SceneKit.Victory(canvas);

        AR_21_Player player = SceneKit.Node(null, "Skier", typeof(NavMeshAgent), typeof(Animator), typeof(AR_21_Player)).GetComponent<AR_21_Player>();
        player.PlayerAnim = player.GetComponent<Animator>();
        player.PlayerTarget = SceneKit.Node(player.transform, "PlayerTarget", typeof(BoxCollider)).transform;
        player.PlayerTarget.tag = "Player";
        player.Pos_1 = SceneKit.Node(player.transform, "Pos_1").transform;
        player.Pos_1.localPosition = -2 * Vector3.right;
        player.Pos_2 = SceneKit.Node(player.transform, "Pos_2").transform;
        player.Pos_2.localPosition = 2 * Vector3.right;
        player.targetpos = SceneKit.Node(null, "Finish").transform;
        player.targetpos.position = new Vector3(0, 0, 40);
        player.cameraMove = SceneKit.MainCamera().gameObject.AddComponent<CameraMove>();

        GoldCoinMgr coins = SceneKit.Node(null, "GoldCoins", typeof(GoldCoinMgr)).GetComponent<GoldCoinMgr>();
        coins.grade = 10;
        coins.audioPlayer = SceneKit.Player(coins.transform, "GoldCoinAudio", "GoldCoinAudio");
        for (int i = 1; i <= 3; i++)
        {
            SceneKit.Node(coins.transform, "Coin_" + i, typeof(MeshRenderer)).transform.position = new Vector3(i % 2 == 1 ? -2 : 2, 0, 10 * i);
        }
    }
}
