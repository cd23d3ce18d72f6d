using System.Linq;
using HighlightingSystem;
using UnityEngine;
using UnityEngine.UI;
using static I10aKit;

/// <summary>
/// AR_5 iron making: the furnace's parts and tools in 3D (the clay lump and the coil are markers
/// 5/0 and 5/1 of the two drag areas), the tip bars, and a UI panel per step with its draggable
/// pieces: charcoal, fire, ash; magnet, mixing buttons, powder; the eleven smelting and forging pads.
/// </summary>
public static class AR_5Scene
{
    public static void Build()
    {
        Camera cam = Cam("Camera", new Vector3(0, 0, -10));
        Transform world = Thing(null, "Furnace").transform;
        Transform canvas = Host.Canvas("AR_5Canvas");
        Logic_AR_5 logic = Thing(null, "Logic_AR_5").AddComponent<Logic_AR_5>();
        logic.mainCamera = cam;
        logic.gameDesc = Ui(canvas, "GameDesc", false);
        logic.gameDescExitBtn = Btn(logic.gameDesc.transform, "Exit");

        logic.opTip = Ui(canvas, "OpTip", false);
        logic.opTipContent = Text(logic.opTip.transform, "Content");
        logic.opTipBg = (RectTransform)Ui(logic.opTip.transform, "Bg").transform;
        logic.opTipStep = EngineLoop.Prefab("OpTipStep", step =>
        {
            step.AddComponent<RectTransform>();
            step.AddComponent<CanvasGroup>();
            Text(step.transform, "Text");
        });
        logic.iconTip = Ui(canvas, "IconTip", false);
        logic.IconTipShowHide = Ui(logic.iconTip.transform, "Panel").AddComponent<RenvaDex.Game.ShowHide>();
        logic.iconTipImage = Host.Ui<Image>(logic.IconTipShowHide.transform, "Icon");
        logic.iconTipName = Text(logic.IconTipShowHide.transform, "Name");
        logic.iconTipIcons = new[] { "造炉", "选矿", "熔炼", "锻造" }.Select(Sprite).ToArray();
        logic.ppTipTexBg = Ui(canvas, "TipTexBg", false);
        logic.ppTipTex = Text(logic.ppTipTexBg.transform, "Text");
        logic.Ops = Enumerable.Range(0, 5).Select(i => Ui(canvas, "Op" + i, false)).ToArray();
        logic.OpAnimations = Enumerable.Range(0, 5).Select(i => Ui(canvas, "OpAnimation" + i, false).AddComponent<Animation>()).ToArray();

        logic.modelCuoni = Thing(world, "cuoni", false);
        logic.luoxuan = Thing(world, "luoxuan", false);
        logic.luoxuanRender = logic.luoxuan.AddComponent<MeshRenderer>();
        logic.model0 = Marked(canvas, "Model0", logic.modelCuoni, 5, 0, cam);
        logic.model0.gameObject.SetActive(false);
        logic.model1 = Marked(logic.Ops[1].transform, "Model1", logic.luoxuan, 5, 1, cam);
        logic.model1.rectTransform = canvas as RectTransform;
        logic.ronglu = Thing(world, "ronglu", false);
        logic.posui = Thing(world, "posui", false);
        logic.mutan = Thing(world, "mutan", false);
        logic.smoke = Thing(world, "smoke", false).AddComponent<ParticleSystem>();
        logic.fire = Thing(world, "fire", false).AddComponent<ParticleSystem>();
        logic.hui = Thing(world, "hui", false);
        logic.tieqiao = Thing(world, "tieqiao", false);
        logic.gufengji = Thing(world, "gufengji", false);
        logic.gufengji.AddComponent<Animator>();
        logic.taoguanHighter = Thing(world, "taoguan").AddComponent<Highlighter>();
        logic.liuchu = Thing(world, "liuchu", false).AddComponent<SpriteRenderer>();
        logic.liuchuHighter = Thing(world, "liuchukou").AddComponent<Highlighter>();
        logic.tiechui = Thing(world, "tiechui", false);
        logic.tiechui.AddComponent<Animation>().AddClip(new AnimationClip { name = "tiechui2", length = 1 }, "tiechui2");
        logic.tieqian = Thing(world, "tieqian", false);
        logic.tiezao = Thing(world, "tiezao", false);
        logic.rongyan = Thing(world, "rongyan", false);
        logic.tiekuai = Thing(world, "tiekuai", false);
        logic.tiekuai2 = Thing(world, "tiekuai2", false);
        logic.shitou = Thing(world, "shitou", false);
        logic.rl_lz = Thing(world, "rl_lz", false);

        Transform op2 = logic.Ops[2].transform;
        logic.moveItems = new[] { "Charcoal", "Fire", "Ash" }.Select((n, i) => Drag(op2, n, new Vector2(-600 + 300 * i, -400), new Vector2(0, 200))).ToArray();

        Transform op3 = logic.Ops[3].transform;
        logic.step30p = Ui(op3, "Step30", false);
        logic.step3Mag = Drag(logic.step30p.transform, "Magnet", new Vector2(-600, -400), new Vector2(0, 200));
        logic.step30pUp = Ui(logic.step30p.transform, "Up");
        logic.step30pUp.transform.localPosition = new Vector3(0, -300);
        logic.step30pDown = Ui(logic.step30p.transform, "Down");
        Transform mix = (logic.step31p = Ui(op3, "Step31", false)).transform;
        logic.step3sub0 = Btn(mix, "Sub0");
        logic.step3add0 = Btn(mix, "Add0");
        logic.step3num0 = Text(mix, "Num0");
        logic.step3sub1 = Btn(mix, "Sub1");
        logic.step3add1 = Btn(mix, "Add1");
        logic.step3num1 = Text(mix, "Num1");
        logic.step3next = Btn(mix, "Next");
        logic.step3blendImage = Host.Ui<Image>(mix, "Blend");
        logic.step32p = Ui(op3, "Step32", false);
        logic.step32Move = Drag(logic.step32p.transform, "Powder", new Vector2(-600, -400), new Vector2(0, 200));
        logic.knowladge = Ui(canvas, "Knowledge", false);
        logic.knowladgeNext = Btn(logic.knowladge.transform, "Next");

        logic.step4pads = Enumerable.Range(0, 8).Select(i => Ui(logic.Ops[4].transform, "Pad" + i, false)).ToArray();
        int[] padOf = { 0, 1, 2, 3, 3, 4, 5, 5, 6, 7, 7 };
        logic.step4padmoverects = padOf.Select((p, i) => Drag(logic.step4pads[p].transform, "Tool" + i, new Vector2(-600 + 300 * (i % 2), -400), new Vector2(0, 200))).ToArray();

        logic.gameEnd = Ui(canvas, "GameEnd", false);
        logic.close = Btn(logic.gameEnd.transform, "Close");
        logic.retry = Btn(logic.gameEnd.transform, "Retry");
    }
}
