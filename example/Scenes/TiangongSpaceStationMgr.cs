using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tiangong: the pages, the flight page with the countdown, the booster pack that flies and its
/// four stage images (the first shown), the booster button, the caution sign, the boost sound; the
/// craft (Animator, a box that is the satellite it moves, its flame off) before the camera, and
/// below it on its fall a danger zone and a meteorite ("enemy"), both triggers.
/// </summary>
public static class TiangongSpaceStationMgrScene
{
    public static void Build()
    {
        TiangongSpaceStationMgr mgr = SceneKit.Manager<TiangongSpaceStationMgr>();
        Transform canvas = mgr.transform;
        SceneKit.Page(canvas, "page_1_Interact", "page_1_InteractExit");
        SceneKit.PageButton(canvas, "page_2_OpenGame");
        Transform game = SceneKit.Page(canvas, "page_2_Game").transform;
        mgr.CountDown = SceneKit.Text(game, "CountDown");
        mgr.BoosterPack = Host.Ui<Image>(game, "BoosterPack").transform;
        mgr.BoosterPack.gameObject.SetActive(false);
        mgr.BoosterPacks = Enumerable.Range(0, 4).Select(i => Host.Ui<Image>(game, "BoosterPacks_" + i).transform).ToArray();
        for (int i = 1; i < 4; i++)
        {
            mgr.BoosterPacks[i].gameObject.SetActive(false);
        }
        SceneKit.Button(game, "BoosterPacksBut_Imgae").onClick.AddListener(mgr.LaunchBoosterPack);
        Host.Ui<Image>(game, "Caution").gameObject.SetActive(false);
        SceneKit.Player(canvas, "JiaSuAudio", "JiaSuAudio");
        SceneKit.Page(canvas, "GameFail", "GameFail_But");
        SceneKit.Page(canvas, "page_Theory", "page_Theory_But");
        SceneKit.Victory(canvas);

        TianGongHaoMgr craft = SceneKit.Node(null, "TianGongHao", typeof(Animator), typeof(TianGongHaoMgr), typeof(BoxCollider)).GetComponent<TianGongHaoMgr>();
        craft.TianGongHao_Anim = craft.GetComponent<Animator>();
        craft.Satellite = craft.transform;
        craft.DownloadingSpeed = 0.01f;
        SceneKit.Node(craft.transform, "TianGongHao_Penhuo").SetActive(false);
        SceneKit.MainCamera(new Vector3(0, 0, -10));
        SceneKit.Part<BoxCollider>(null, "Danger", new Vector3(0, -3, 0)).isTrigger = true;
        BoxCollider meteorite = SceneKit.Part<BoxCollider>(null, "Meteorite", new Vector3(0, -7, 0));
        meteorite.isTrigger = true;
        meteorite.tag = "enemy";
    }
}
