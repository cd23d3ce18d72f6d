using System.Linq;
using Game27;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game27 shapes: the main camera with its gyroscope, three shapes under a parent the finger turns,
/// the top viewpoint, texts and sprites per shape, the panels and buttons: next and previous (each
/// move counts toward the finish), the viewpoint, the first panel's start and the finish.
/// </summary>
public static class Game_27Scene
{
    private static readonly string[] Shapes = { "正方体", "圆柱", "圆锥" };

    public static void Build()
    {
        SceneKit.MainCamera(new Vector3(0, 1, -10)).gameObject.AddComponent<GyroController>();

        Transform shapes = new GameObject("Shapes").AddComponent<RotateObj>().transform;
        RectTransform canvas = Host.Canvas("Game27Canvas");
        Game27Main game = Host.Ui<Game27Main>(canvas, "Game27Main");
        game.AllBall = Shapes.Select((name, i) => SceneKit.Node(shapes, name, i == 0).transform).ToList();
        game.MoveDingPos = new GameObject("MoveDingPos").transform;
        game.MoveDingPos.position = new Vector3(0, 10, 0);
        game.MoveDingPos.eulerAngles = new Vector3(90, 0, 0);
        game.jieshao = Host.Ui<TextMeshProUGUI>(canvas, "jieshao");
        game.Alljieshao = Shapes.Select(name => name + "的介绍").ToList();
        game.title = Host.Ui<Image>(canvas, "title");
        game.titlename = Shapes.Select(name => SceneKit.Sprite(name + "问题")).ToList();
        game.entitle = Host.Ui<Image>(canvas, "entitle");
        game.Entitle = Shapes.Select(name => SceneKit.Sprite(name + "英文")).ToList();
        Button next = SceneKit.Button(canvas, "NextBtn");
        next.onClick.AddListener(game.MovezuoBall);
        next.onClick.AddListener(game.FinishAR);
        Button last = SceneKit.Button(canvas, "LastBtn");
        last.onClick.AddListener(game.MoveyouBall);
        last.onClick.AddListener(game.FinishAR);
        SceneKit.Button(canvas, "ShijiaoBtn").onClick.AddListener(game.ChangeShijiao);
        Button finish = Host.Ui<Button>(canvas, "FinishBtn");
        finish.onClick.AddListener(game.FinishBtnClick);
        game.FinishBtn = finish.gameObject;
        game.FinishBtn.SetActive(false);
        game.CloseBtn = Host.Ui<Button>(canvas, "CloseBtn");
        game.AganiBtn = Host.Ui<Button>(canvas, "AganiBtn");
        game.FirstShow = Host.Ui<RectTransform>(canvas, "FirstShow");
        Button start = SceneKit.Button(game.FirstShow, "StartBtn");
        start.onClick.AddListener(game.StartHd);
        start.onClick.AddListener(() => game.FirstShow.gameObject.SetActive(false));
        game.FourPanel = SceneKit.Child(canvas, "FourPanel");
    }
}
