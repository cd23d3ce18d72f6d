using DragonBones;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game23 travel time: the first panel, the three transports (the trains are armatures), hours,
/// bar and speed, the next-page button, the look-at-tools page, close and again.
/// </summary>
public static class Game_23Scene
{
    public static void Build()
    {
        RectTransform canvas = Host.Canvas("Game23Canvas");
        Game23Main game = Host.Ui<Game23Main>(canvas, "Game23Main");
        game.FirstShow = Host.Ui<RectTransform>(canvas, "FirstShow");
        game.ThredBG = Host.Ui<RectTransform>(canvas, "ThredBG");
        game.ToolGroup.Add(Host.Ui<RectTransform>(game.ThredBG, "qiche"));
        game.ToolGroup.Add(Host.Ui<UnityArmatureComponent>(game.ThredBG, "huoche").transform);
        game.ToolGroup.Add(Host.Ui<UnityArmatureComponent>(game.ThredBG, "gaotie").transform);
        game.Needtimes = Host.Ui<TextMeshProUGUI>(game.ThredBG, "Needtimes");
        game.JinDu = Host.Ui<Image>(game.ThredBG, "JinDu");
        game.Speed = Host.Ui<TextMeshProUGUI>(game.ThredBG, "Speed");
        game.NextBg = Host.Ui<Button>(game.ThredBG, "NextBg").gameObject;
        game.NextBg.SetActive(false);
        game.LookTool = Host.Ui<CanvasGroup>(canvas, "LookTool").transform;
        game.LookTool.gameObject.SetActive(false);
        game.CloseBtn = Host.Ui<Button>(canvas, "CloseBtn");
        game.AganiBtn = Host.Ui<Button>(canvas, "AganiBtn");
    }
}
