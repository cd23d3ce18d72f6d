using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tiangong: the pages, the flight page with the countdown, the booster pack that flies and its
/// four stage images (the first shown), the booster button image, the caution sign, the boost
/// sound; the craft (Animator, the satellite model, its flame off) before the camera, a meteorite
/// ("enemy") and a danger zone.
/// </summary>
public static class TiangongSpaceStationMgrScene
{
    public static void Build()
    {
        TiangongSpaceStationMgr mgr = I13Kit.Manager<TiangongSpaceStationMgr>();
        Transform canvas = mgr.transform;
        I13Kit.Button(I13Kit.Page(canvas, "page_1_Interact").transform, "page_1_InteractExit");
        I13Kit.PageButton(canvas, "page_2_OpenGame");
        Transform game = I13Kit.Page(canvas, "page_2_Game").transform;
        mgr.CountDown = I13Kit.Text(game, "CountDown");
        mgr.BoosterPack = Host.Ui<Image>(game, "BoosterPack").transform;
        mgr.BoosterPack.gameObject.SetActive(false);
        mgr.BoosterPacks = Enumerable.Range(0, 4).Select(i => Host.Ui<Image>(game, "BoosterPacks_" + i).transform).ToArray();
        for (int i = 1; i < 4; i++)
        {
            mgr.BoosterPacks[i].gameObject.SetActive(false);
        }
        Host.Ui<Image>(game, "BoosterPacksBut_Imgae").gameObject.SetActive(false);
        Host.Ui<Image>(game, "Caution").gameObject.SetActive(false);
        I13Kit.Audio(canvas, "JiaSuAudio");
        I13Kit.Button(I13Kit.Page(canvas, "GameFail").transform, "GameFail_But");
        I13Kit.Button(I13Kit.Page(canvas, "page_Theory").transform, "page_Theory_But");
        I13Kit.End(canvas);

        TianGongHaoMgr craft = I8bKit.Node(null, "TianGongHao", typeof(Animator), typeof(TianGongHaoMgr)).GetComponent<TianGongHaoMgr>();
        craft.TianGongHao_Anim = craft.GetComponent<Animator>();
        craft.Satellite = I8bKit.Node(craft.transform, "Satellite", typeof(BoxCollider)).transform;
        craft.DownloadingSpeed = 0.01f;
        I8bKit.Node(craft.transform, "TianGongHao_Penhuo").SetActive(false);
        GameObject camera = I8bKit.Node(null, "Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        I8bKit.Node(null, "Meteorite", typeof(BoxCollider)).tag = "enemy";
        I8bKit.Node(null, "Danger", typeof(BoxCollider));
    }
}
