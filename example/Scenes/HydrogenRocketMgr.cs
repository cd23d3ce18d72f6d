using RenvaDex.Game;
using TMPro;
using UnityEngine;

/// <summary>
/// Hydrogen rocket: the pages, the four structure pages (a ShowHide and a text each), the next
/// button with its label, the two sound players and the rocket (Animator off until the launch)
/// with its trail and exhaust off.
/// </summary>
public static class HydrogenRocketMgrScene
{
    public static void Build()
    {
        HydrogenRocketMgr mgr = SceneKit.Manager<HydrogenRocketMgr>();
        Transform canvas = mgr.transform;
        SceneKit.Page(canvas, "page_1_Interact", "page_1_InteractExit");
        SceneKit.Page(canvas, "page_Structure");
        SceneKit.PageButton(canvas, "UnderstandStructure_But");
        SceneKit.Page(canvas, "YuanLiZhanShi");
        SceneKit.Page(canvas, "YuanLiZhanShi_Bg");
        Transform pages = SceneKit.Page(canvas, "Structure_Introduce").transform;
        mgr.Structure_Introduce_ShowHide = new ShowHide[4];
        mgr.Structure_Introduce_texts = new TextMeshProUGUI[4];
        for (int i = 0; i < 4; i++)
        {
            mgr.Structure_Introduce_ShowHide[i] = SceneKit.Page(canvas, "Structure_" + i);
            mgr.Structure_Introduce_texts[i] = SceneKit.Text(pages, "Structure_Text_" + i);
        }
        SceneKit.Text(SceneKit.PageButton(canvas, "Structure_NextStep_But").transform, "Structure_NextStep_But_Text").text = "下一步";
        SceneKit.PageButton(canvas, "QiangWang_Rocket_But");
        SceneKit.Page(canvas, "page_Rocket", "Rocket_But");
        SceneKit.Player(canvas, "QingQiFaDongJiAudio", "QingQiFaDongJiAudio").loop = true;
        SceneKit.Player(canvas, "FaSheAudio", "FaSheAudio");
        SceneKit.Victory(canvas);

        mgr.HuoJianFaShe = SceneKit.Node(null, "HuoJian", typeof(Animator)).GetComponent<Animator>();
        mgr.HuoJianFaShe.enabled = false;
        SceneKit.Node(mgr.HuoJianFaShe.transform, "tuowei_ps").SetActive(false);
        SceneKit.Node(mgr.HuoJianFaShe.transform, "penqi_ps").SetActive(false);
        mgr.HuoJianFaShe.gameObject.SetActive(false);
    }
}
