using RenvaDex.Game;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The eye structure lesson: intro and structure pages, the exercise select page with the locks of
/// the later exercises, the shooting page (three targets, the gun steered by a joystick, the sight,
/// the shoot button), the victory page.
/// </summary>
public static class EyeStructureMgrScene
{
    public static void Build()
    {
        RectTransform canvas = Host.Canvas("EyeStructureCanvas");
        Transform root = Host.Ui<EyeStructureMgr>(canvas, "EyeStructure").transform;
        Player(root, "buttonAudio", "点击");
        Page(root, "page_1_Interact", "page_1_InteractExit");
        Page(root, "page_2_JingZhuangTi", "page_2_InteractExit");
        Transform select = Page(root, "page_3_Select").transform;
        foreach (string exercise in new[] { "ZhengChang", "JinShi", "YuanShi" })
        {
            Host.Ui<Button>(select, exercise + "_But");
        }
        foreach (string locked in new[] { "JinShiJieSuo", "YuanShiJieSuo" })
        {
            ShowHide padlock = Page(select, locked);
            padlock.playOnAwake = false;
            padlock.hideOnDisable = false;
        }

        // Hidden at its own Start, after the manager has found the target checker in it.
        ShowHide shooting = Page(root, "page_4_DaQiang");
        shooting.playOnAwake = false;
        shooting.doDefaultStart = true;
        Transform page = shooting.transform;
        foreach (string panel in new[] { "ZhengChang_JieShao", "JineShiPlane", "JineShi_JieShao", "YuanShiPlane", "YuanShi_JieShao" })
        {
            Page(page, panel);
        }
        BaZiMgr targets = page.gameObject.AddComponent<BaZiMgr>();
        targets.BaZis = new BaZiMgr.BaZiData[3];
        for (int i = 0; i < 3; i++)
        {
            Transform target = Host.Ui<RectTransform>(page, "BaZi_" + (i + 1));
            target.localPosition = new Vector3(80 * i - 80, 0, 0);
            targets.BaZis[i] = new BaZiMgr.BaZiData { BaZi = target, vector = new Vector2(15, 15), showHide = Page(target, "Hit") };
        }
        JiQiangMgr gun = Host.Ui<JiQiangMgr>(page, "QiangZhi");
        gun.JiQiang_X_Range = new Vector2(-100, 100);
        gun.JiQiang_Y_Range = new Vector2(0, 20);
        gun.MiaoZhuanJin_Y_Range = new Vector2(-100, 100);
        gun.JiQiang = Host.Ui<RectTransform>(gun.transform, "JiQiang");
        gun.JiQiang.localPosition = new Vector3(0, -200, 0);
        gun.JiQiang.localEulerAngles = new Vector3(10, 0, 0);
        targets.MiaoZhuanJin = gun.MiaoZhuanJin = Host.Ui<RectTransform>(gun.transform, "MiaoZhuanJin");
        gun.joystickController = Host.Ui<JoystickController>(page, "Joystick");
        gun.joystickController.Joystick = Host.Ui<RectTransform>(gun.joystickController.transform, "Knob");
        Host.Ui<Button>(page, "ShootBut").onClick.AddListener(targets.ShootFun);
        Victory(root);
    }
}
