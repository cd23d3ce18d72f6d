/*
 * Builds the exercise-and-food scene by creating every UI object under one canvas and assigning it
 * to a Game20Manager field, so the manager's methods reach the objects they drive. Buttons are
 * wired straight to manager methods. The food slider points to the manager, and the frame points
 * to the slider. Objects that must not show yet are switched off here. The audio players are set
 * up last, just before SceneKit.End is called on the canvas.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game20 exercise and food: the four sport buttons with their effects, the food slider passing its
/// foods under the frame, the confirm and pop-up buttons on the main panel, the result panel with
/// bar, sentence, pictures and the finish and replay buttons, the pop-up, the end screen.
/// </summary>
public static class Game_20Scene
{
    public static void Build()
    {
        RectTransform canvas = Host.Canvas("Game20Canvas");
        Game20Manager game = Host.Ui<Game20Manager>(canvas, "Game20Manager");
        game.renwu = Host.Ui<Animator>(canvas, "renwu");
        game.t1 = Host.Ui<RectTransform>(canvas, "t1");
        game.t2 = Host.Ui<RectTransform>(canvas, "t2");
        game.t2.localPosition = new Vector3(0, -150, 0);
        game.t2.localRotation = Quaternion.Euler(0, 0, 90);

        game.main = Host.Ui<CanvasGroup>(canvas, "main");
        // Each action button passes its own index to ChoseAction, because i is the lambda's
        // parameter: button 2 calls ChoseAction(2). ToArray runs the lambda exactly once, whereas
        // a lazy Select would build new buttons on every enumeration.
        game.bes = Enumerable.Range(0, 4).Select(i =>
        {
            ButtonEfect effect = Host.Ui<ButtonEfect>(game.main.transform, "action" + i);
            effect.gameObject.AddComponent<Button>().onClick.AddListener(() => game.ChoseAction(i));
            effect.speed = 90;
            effect.quan = Host.Ui<RectTransform>(effect.transform, "quan");
            effect.icon = Host.Ui<Animator>(effect.transform, "icon");
            effect.enabled = false;
            return effect;
        }).ToArray();
        DragButtons slider = Host.Ui<DragButtons>(game.main.transform, "foods");
        slider.g2m = game;
        slider.transform.localPosition = new Vector3(750, 0, 0);
        // Items are 306 apart in the slider's space, so item 0 is at -750 and item 5 at 780. With
        // the slider at 750, item 0 lands on the canvas origin and item 5 at 1530.
        slider.allItem = Enumerable.Range(0, 6).Select(i =>
        {
            CanvasGroup item = Host.Ui<CanvasGroup>(slider.transform, i.ToString());
            item.transform.localPosition = new Vector3(306 * i - 750, 0, 0);
            item.gameObject.AddComponent<Collider2D>();
            return item;
        }).ToArray();
        DragButtonItem frame = Host.Ui<DragButtonItem>(game.main.transform, "frame");
        // Unity reports 2D trigger contacts only when one collider of the pair has a Rigidbody2D.
        // The kinematic body gives the frame one without physics moving it.
        frame.gameObject.AddComponent<Collider2D>().isTrigger = true;
        frame.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        frame.dbs = slider;
        Host.Ui<Button>(game.main.transform, "queding").onClick.AddListener(game.ClickQueding);
        Host.Ui<Button>(game.main.transform, "open").onClick.AddListener(game.ShowPop);

        game.result = Host.Ui<CanvasGroup>(canvas, "result");
        // The result panel starts hidden, with an empty bar (fillAmount 0) and a hidden sentence.
        game.result.gameObject.SetActive(false);
        Transform result = game.result.transform;
        game.jindu = Host.Ui<Image>(result, "jindu");
        game.jindu.fillAmount = 0;
        game.wenzi = Host.Ui<TextMeshProUGUI>(result, "wenzi");
        game.wenzi.gameObject.SetActive(false);
        game.foods = SceneKit.Children(result, "food", 6);
        game.actions = SceneKit.Children(result, "action", 4);
        Button wancheng = Host.Ui<Button>(result, "wancheng");
        wancheng.onClick.AddListener(game.ClickWancheng);
        game.wancheng = wancheng.gameObject;
        Button chongwan = Host.Ui<Button>(result, "chongwan");
        chongwan.onClick.AddListener(game.ClickChongwan);
        game.chongwan = chongwan.gameObject;
        game.wancheng.SetActive(false);
        game.chongwan.SetActive(false);

        game.pop = Host.Ui<CanvasGroup>(canvas, "pop");
        // The pop-up stays active and is placed 1080 below the world origin. Its close button
        // starts non-interactable.
        game.pop.transform.position = new Vector3(0, -1080, 0);
        Host.Ui<TextMeshProUGUI>(game.pop.transform, "text");
        Button close = Host.Ui<Button>(game.pop.transform, "close");
        close.interactable = false;
        close.onClick.AddListener(game.HidePop);
        game.target = Host.Ui<RectTransform>(canvas, "target");

        game.yundongzhong = SceneKit.Player(game.transform, "yundongzhong", "运动中", TrackType.Sfx);
        game.yundongzhong.loop = true;
        game.yundongwancheng = SceneKit.Player(game.transform, "yundongwancheng", "运动完成");
        game.bgm = SceneKit.Player(game.transform, "bgm", "运动背景音乐", TrackType.Music);
        game.bgm.loop = true;
        game.bgm.playOnEnable = true;
        SceneKit.End(canvas);
    }
}
