using DragonBones;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game23 travel time: the first panel with its start button, the three transports (the trains
/// are armatures) and their buttons, hours, bar and speed, the next-page button, the look-at-tools
/// page with its finish button, close and again.
/// </summary>
public static class Game_23Scene
{
    public static void Build()
    {
        RectTransform canvas = Host.Canvas("Game23Canvas");
        Game23Main game = Host.Ui<Game23Main>(canvas, "Game23Main");
        game.FirstShow = Host.Ui<RectTransform>(canvas, "FirstShow");
        SceneKit.Button(game.FirstShow, "StartBtn").onClick.AddListener(() => game.FirstShow.gameObject.SetActive(false));
        game.ThredBG = Host.Ui<RectTransform>(canvas, "ThredBG");
        game.ToolGroup.Add(Host.Ui<RectTransform>(game.ThredBG, "qiche"));
        game.ToolGroup.Add(Host.Ui<UnityArmatureComponent>(game.ThredBG, "huoche").transform);
        game.ToolGroup.Add(Host.Ui<UnityArmatureComponent>(game.ThredBG, "gaotie").transform);
        string[] tools = { "qicheBtn", "huocheBtn", "gaotieBtn" };
        for (int i = 0; i < tools.Length; i++)
        {
            int tool = i + 1;
            SceneKit.Button(game.ThredBG, tools[i]).onClick.AddListener(() => game.ShowTool(tool));
        }
        game.Needtimes = Host.Ui<TextMeshProUGUI>(game.ThredBG, "Needtimes");
        game.JinDu = Host.Ui<Image>(game.ThredBG, "JinDu");
        game.Speed = Host.Ui<TextMeshProUGUI>(game.ThredBG, "Speed");
        Button next = Host.Ui<Button>(game.ThredBG, "NextBg");
        next.onClick.AddListener(game.ShowLookToolPanel);
        game.NextBg = next.gameObject;
        game.NextBg.SetActive(false);
        game.LookTool = Host.Ui<CanvasGroup>(canvas, "LookTool").transform;
        SceneKit.Button(game.LookTool, "FinishBtn").onClick.AddListener(game.FinishBtnClick);
        game.LookTool.gameObject.SetActive(false);
        game.CloseBtn = Host.Ui<Button>(canvas, "CloseBtn");
        game.AganiBtn = Host.Ui<Button>(canvas, "AganiBtn");
    }
}
