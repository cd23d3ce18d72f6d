using UnityEngine;

/// <summary>
/// Golden section: the pages, the sliding display with its two arrows, the Mona Lisa model
/// (head joint5, chest joint1) and the Venus model (upper body ShanBanShen), their rest poses
/// taken as the editor's Reset does.
/// </summary>
public static class GoldenCutMgrScene
{
    public static void Build()
    {
        Transform canvas = I13Kit.Manager<GoldenCutMgr>().transform;
        I13Kit.Button(I13Kit.Page(canvas, "page_1_Interact").transform, "page_1_InteractExit");
        I13Kit.Page(canvas, "page_2_Select");
        I13Kit.Button(I13Kit.Page(canvas, "JieShao").transform, "JieShaoExit");
        I13Kit.Page(canvas, "FangZi");
        I13Kit.Button(canvas, "page_3_MengNaLiSha_JiXu_But");
        I13Kit.Retry(canvas);

        GoldenSectionDisplay display = Host.Ui<GoldenSectionDisplay>(canvas, "GoldenSectionDisplay");
        display.Traget = Host.Ui<RectTransform>(display.transform, "Traget");
        display.vector2 = new Vector2(-400, 400);
        display.DisplacementDistance = 200;
        I13Kit.Button(display.transform, "LeftBut").onClick.AddListener(display.LeftMove);
        I13Kit.Button(display.transform, "RightBut").onClick.AddListener(display.RightMove);

        MengNaLiShaMgr mona = I8bKit.Node(null, "MengNaLiSha", typeof(MengNaLiShaMgr)).GetComponent<MengNaLiShaMgr>();
        I8bKit.Node(mona.transform, "joint1");
        I8bKit.Node(mona.transform, "joint5");
        mona.MengNaLiSha_Z_Clamp = new Vector2(-0.002f, 0.002f);
        mona.MengNaLiSha_Scale_Clamp = new Vector2(0.9f, 1.1f);
        mona.ChuFaGuo_Event = new UnityEngine.Events.UnityEvent();
        mona.Reset();

        WeiNaSiMgr venus = I8bKit.Node(null, "WeiNaSi", typeof(WeiNaSiMgr)).GetComponent<WeiNaSiMgr>();
        I8bKit.Node(venus.transform, "ShanBanShen");
        venus.Reset();
    }
}
