using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Golden section: the pages, the sliding display with its two arrows, the Mona Lisa model
/// (head joint5, chest joint1) and the Venus model (upper body ShanBanShen), their rest poses
/// taken as the editor's Reset does. FangZi holds the Venus buttons and the Mona Lisa page with
/// its head buttons and its continue button, which shows when ChuFaGuo_Event fires.
/// </summary>
public static class GoldenCutMgrScene
{
    public static void Build()
    {
        Transform canvas = SceneKit.Manager<GoldenCutMgr>().transform;
        SceneKit.Page(canvas, "page_1_Interact", "page_1_InteractExit");
        SceneKit.Page(canvas, "page_2_Select");
        SceneKit.Page(canvas, "JieShao", "JieShaoExit");
        Transform house = SceneKit.Page(canvas, "FangZi").transform;
        Transform page3 = SceneKit.Child(house, "page_3_MengNaLiSha").transform;
        Button next = SceneKit.Button(page3, "page_3_MengNaLiSha_JiXu_But", false);
        SceneKit.Button(canvas, "InteractiveEndTryAgain");
        SceneKit.Button(canvas, "ReturnHomePage");

        GoldenSectionDisplay display = Host.Ui<GoldenSectionDisplay>(canvas, "GoldenSectionDisplay");
        display.Traget = Host.Ui<RectTransform>(display.transform, "Traget");
        display.vector2 = new Vector2(-400, 400);
        display.DisplacementDistance = 200;
        SceneKit.Button(display.transform, "LeftBut").onClick.AddListener(display.LeftMove);
        SceneKit.Button(display.transform, "RightBut").onClick.AddListener(display.RightMove);

        MengNaLiShaMgr mona = SceneKit.Node(null, "MengNaLiSha", typeof(MengNaLiShaMgr)).GetComponent<MengNaLiShaMgr>();
        SceneKit.Node(mona.transform, "joint1");
        SceneKit.Node(mona.transform, "joint5");
        mona.MengNaLiSha_Z_Clamp = new Vector2(-0.002f, 0.002f);
        mona.MengNaLiSha_Scale_Clamp = new Vector2(0.9f, 1.1f);
        mona.ChuFaGuo_Event = new UnityEngine.Events.UnityEvent();
        mona.ChuFaGuo_Event.AddListener(() => next.gameObject.SetActive(true));
        mona.Reset();
        SceneKit.Button(page3, "NaoDai_LeftMove").onClick.AddListener(mona.NaoDai_LeftMove);
        SceneKit.Button(page3, "NaoDai_RightMove").onClick.AddListener(mona.NaoDai_RightMove);
        SceneKit.Button(page3, "SuoXiao").onClick.AddListener(mona.SuoXiao);
        SceneKit.Button(page3, "FangDa").onClick.AddListener(mona.FangDa);

        WeiNaSiMgr venus = SceneKit.Node(null, "WeiNaSi", typeof(WeiNaSiMgr)).GetComponent<WeiNaSiMgr>();
        SceneKit.Node(venus.transform, "ShanBanShen");
        venus.Reset();
        SceneKit.Button(house, "LaChang").onClick.AddListener(venus.LaChang);
        SceneKit.Button(house, "SuoDuan").onClick.AddListener(venus.SuoDuan);
    }
}
