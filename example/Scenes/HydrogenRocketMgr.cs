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
        HydrogenRocketMgr mgr = I13Kit.Manager<HydrogenRocketMgr>();
        Transform canvas = mgr.transform;
        I13Kit.Button(I13Kit.Page(canvas, "page_1_Interact").transform, "page_1_InteractExit");
        I13Kit.Page(canvas, "page_Structure");
        I13Kit.PageButton(canvas, "UnderstandStructure_But");
        I13Kit.Page(canvas, "YuanLiZhanShi");
        I13Kit.Page(canvas, "YuanLiZhanShi_Bg");
        Transform pages = I13Kit.Page(canvas, "Structure_Introduce").transform;
        mgr.Structure_Introduce_ShowHide = new ShowHide[4];
        mgr.Structure_Introduce_texts = new TextMeshProUGUI[4];
        for (int i = 0; i < 4; i++)
        {
            mgr.Structure_Introduce_ShowHide[i] = I13Kit.Page(canvas, "Structure_" + i);
            mgr.Structure_Introduce_texts[i] = I13Kit.Text(pages, "Structure_Text_" + i);
        }
        I13Kit.Text(I13Kit.PageButton(canvas, "Structure_NextStep_But").transform, "Structure_NextStep_But_Text").text = "下一步";
        I13Kit.PageButton(canvas, "QiangWang_Rocket_But");
        I13Kit.Button(I13Kit.Page(canvas, "page_Rocket").transform, "Rocket_But");
        I13Kit.Audio(canvas, "QingQiFaDongJiAudio").loop = true;
        I13Kit.Audio(canvas, "FaSheAudio");
        I13Kit.End(canvas);

        mgr.HuoJianFaShe = I8bKit.Node(null, "HuoJian", typeof(Animator)).GetComponent<Animator>();
        mgr.HuoJianFaShe.enabled = false;
        I8bKit.Node(mgr.HuoJianFaShe.transform, "tuowei_ps").SetActive(false);
        I8bKit.Node(mgr.HuoJianFaShe.transform, "penqi_ps").SetActive(false);
        mgr.HuoJianFaShe.gameObject.SetActive(false);
    }
}
