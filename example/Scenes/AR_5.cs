/*
 * Builds the iron-making scene: a camera, a "Furnace" root holding the 3D parts and tools, and a
 * canvas with tip bars, five operation panels and the end screen, all wired into one Logic_AR_5
 * component. The panels come from Children(canvas, "Op", 5), and later sections place their
 * draggable pieces under Ops[2], Ops[3] and Ops[4], so that call must come first. Two canvas
 * markers tie canvas elements to 3D models through the camera passed to Marked. Nothing is
 * returned, because Logic_AR_5 reads the fields set here.
 */
using System.Linq;
using HighlightingSystem;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// AR_5 iron making: the furnace's parts and tools in 3D (the clay lump and the coil are markers
/// 5/0 and 5/1 of the two drag areas), the tip bars, and a UI panel per step with its draggable
/// pieces: charcoal, fire, ash; magnet, mixing buttons, powder; the eleven smelting and forging pads.
/// </summary>
public static class AR_5Scene
{
    public static void Build()
    {
        Camera cam = Camera("Camera", new Vector3(0, 0, -10));
        Transform world = Node(null, "Furnace").transform;
        Transform canvas = Host.Canvas("AR_5Canvas");
        Logic_AR_5 logic = Node(null, "Logic_AR_5").AddComponent<Logic_AR_5>();
        logic.mainCamera = cam;
        logic.gameDesc = Child(canvas, "GameDesc", false);
        logic.gameDescExitBtn = Button(logic.gameDesc.transform, "Exit");

        logic.opTip = Child(canvas, "OpTip", false);
        logic.opTipContent = Text(logic.opTip.transform, "Content");
        logic.opTipBg = (RectTransform)Child(logic.opTip.transform, "Bg").transform;
        // The lambda sets up each OpTipStep copy with a RectTransform, a CanvasGroup and a Text
        // child named "Text".
        logic.opTipStep = EngineLoop.Prefab("OpTipStep", step =>
        {
            step.AddComponent<RectTransform>();
            step.AddComponent<CanvasGroup>();
            Text(step.transform, "Text");
        });
        logic.iconTip = Child(canvas, "IconTip", false);
        logic.IconTipShowHide = Child(logic.iconTip.transform, "Panel").AddComponent<RenvaDex.Game.ShowHide>();
        logic.iconTipImage = Host.Ui<Image>(logic.IconTipShowHide.transform, "Icon");
        logic.iconTipName = Text(logic.IconTipShowHide.transform, "Name");
        // Four icon sprites, looked up by name in this order; the array index is the icon index
        // Logic_AR_5 works with.
        logic.iconTipIcons = new[] { "造炉", "选矿", "熔炼", "锻造" }.Select(Sprite).ToArray();
        logic.ppTipTexBg = Child(canvas, "TipTexBg", false);
        logic.ppTipTex = Text(logic.ppTipTexBg.transform, "Text");
        logic.Ops = Children(canvas, "Op", 5);
        // One Animation per operation, named OpAnimation0 to OpAnimation4, so index i pairs with
        // Ops[i].
        logic.OpAnimations = Enumerable.Range(0, 5).Select(i => Child(canvas, "OpAnimation" + i, false).AddComponent<Animation>()).ToArray();

        logic.modelCuoni = Node(world, "cuoni", false);
        logic.luoxuan = Node(world, "luoxuan", false);
        logic.luoxuanRender = logic.luoxuan.AddComponent<MeshRenderer>();
        // Marker 5/0 links the Model0 canvas element to the clay lump through cam.
        logic.model0 = Marked(canvas, "Model0", logic.modelCuoni, 5, 0, cam);
        logic.model0.gameObject.SetActive(false);
        // Model1 is a child of Ops[1], but the next line points its rectTransform field at the
        // whole canvas rather than at its own rect.
        logic.model1 = Marked(logic.Ops[1].transform, "Model1", logic.luoxuan, 5, 1, cam);
        // canvas is typed as Transform, so the cast uses as, which yields null if the canvas root
        // is not a RectTransform.
        logic.model1.rectTransform = canvas as RectTransform;
        logic.ronglu = Node(world, "ronglu", false);
        logic.posui = Node(world, "posui", false);
        logic.mutan = Node(world, "mutan", false);
        logic.smoke = Node(world, "smoke", false).AddComponent<ParticleSystem>();
        logic.fire = Node(world, "fire", false).AddComponent<ParticleSystem>();
        logic.hui = Node(world, "hui", false);
        logic.tieqiao = Node(world, "tieqiao", false);
        logic.gufengji = Node(world, "gufengji", false);
        logic.gufengji.AddComponent<Animator>();
        logic.taoguanHighter = Node(world, "taoguan").AddComponent<Highlighter>();
        logic.liuchu = Node(world, "liuchu", false).AddComponent<SpriteRenderer>();
        logic.liuchuHighter = Node(world, "liuchukou").AddComponent<Highlighter>();
        logic.tiechui = Node(world, "tiechui", false);
        // Registers a clip under the name "tiechui2", so the hammer's Animation has an entry with
        // that name.
        logic.tiechui.AddComponent<Animation>().AddClip(new AnimationClip { name = "tiechui2", length = 1 }, "tiechui2");
        logic.tieqian = Node(world, "tieqian", false);
        logic.tiezao = Node(world, "tiezao", false);
        logic.rongyan = Node(world, "rongyan", false);
        logic.tiekuai = Node(world, "tiekuai", false);
        logic.tiekuai2 = Node(world, "tiekuai2", false);
        logic.shitou = Node(world, "shitou", false);
        logic.rl_lz = Node(world, "rl_lz", false);

        Transform op2 = logic.Ops[2].transform;
        // Three pieces in a row on Ops[2] at y = -400: Charcoal at x = -600, Fire at -300 and Ash
        // at 0.
        logic.moveItems = new[] { "Charcoal", "Fire", "Ash" }.Select((n, i) => Piece(op2, n, new Vector2(-600 + 300 * i, -400), new Vector2(0, 200))).ToArray();

        Transform op3 = logic.Ops[3].transform;
        logic.step30p = Child(op3, "Step30", false);
        logic.step3Mag = Piece(logic.step30p.transform, "Magnet", new Vector2(-600, -400), new Vector2(0, 200));
        logic.step30pUp = Child(logic.step30p.transform, "Up");
        // Places Up 300 units below the Step30 origin.
        logic.step30pUp.transform.localPosition = new Vector3(0, -300);
        logic.step30pDown = Child(logic.step30p.transform, "Down");
        // The same store-and-take-transform pattern: step31p is kept in the field and its
        // transform holds the mixing controls.
        Transform mix = (logic.step31p = Child(op3, "Step31", false)).transform;
        logic.step3sub0 = Button(mix, "Sub0");
        logic.step3add0 = Button(mix, "Add0");
        logic.step3num0 = Text(mix, "Num0");
        logic.step3sub1 = Button(mix, "Sub1");
        logic.step3add1 = Button(mix, "Add1");
        logic.step3num1 = Text(mix, "Num1");
        logic.step3next = Button(mix, "Next");
        logic.step3blendImage = Host.Ui<Image>(mix, "Blend");
        logic.step32p = Child(op3, "Step32", false);
        logic.step32Move = Piece(logic.step32p.transform, "Powder", new Vector2(-600, -400), new Vector2(0, 200));
        logic.knowladge = Child(op3, "Knowledge", false);
        logic.knowladgeNext = Button(logic.knowladge.transform, "Next");

        logic.step4pads = Children(logic.Ops[4].transform, "Pad", 8);
        // Maps each tool index to a pad index: eleven tools over eight pads, with pads 3, 5 and 7
        // each getting two tools. Every value must stay below 8, the number of pads made above.
        int[] padOf = { 0, 1, 2, 3, 3, 4, 5, 5, 6, 7, 7 };
        // Tool i goes under pad padOf[i] at x = -600 + 300 * (i % 2), so tools that share a pad
        // sit apart: Tool3 lands at -300 and Tool4 at -600, both on pad 3.
        logic.step4padmoverects = padOf.Select((p, i) => Piece(logic.step4pads[p].transform, "Tool" + i, new Vector2(-600 + 300 * (i % 2), -400), new Vector2(0, 200))).ToArray();

        logic.gameEnd = Child(canvas, "GameEnd", false);
        logic.close = Button(logic.gameEnd.transform, "Close");
        logic.retry = Button(logic.gameEnd.transform, "Retry");
    }
}
