/*
 * Builds the hearing scene by creating its object tree under one canvas and assigning each object
 * to a Logic_Game32 field. The tree holds a start pad, a chooser and three stages, each split into
 * Step children. The first steps of stages 0 and 2 get their controls here. Arrays built side by
 * side share an index: hotspot i pairs with pop-up i, and in the rhythm step tune column i, tone
 * prefab i, tone image i and audio button i belong together. No listeners are attached in this
 * file.
 */
using System.Linq;
using RenvaDex.Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game32, hearing: the start pad, the chooser of three locked stages, stage 0's steps (ear
/// hotspots, info cards, the end), stage 1's steps, and stage 2's rhythm game with its intro
/// pop-up, four tone columns, their tap buttons and the end pad. The back button sits over every stage.
/// </summary>
public static class Game_32Scene
{
    public static void Build()
    {
        RectTransform canvas = Host.Canvas("Game_32");
        Logic_Game32 game = Host.Ui<Logic_Game32>(canvas, "Logic_Game32");
        game.startPad = SceneKit.Child(canvas, "StartPad");
        game.startBtn = Host.Ui<Button>(game.startPad.transform, "StartBtn");
        game.stages = SceneKit.Children(canvas, "Stage", 3, true);
        game.choosePad = SceneKit.Child(canvas, "ChoosePad", false);
        game.stageBtns = Enumerable.Range(0, 3).Select(i => Host.Ui<Button>(game.choosePad.transform, "StageBtn" + i)).ToArray();
        // Each of the three stage buttons gets its own lock child.
        foreach (Button stageBtn in game.stageBtns)
        {
            SceneKit.Child(stageBtn.transform, "lock");
        }
        // The back button is a child of the canvas rather than of a stage, so it is not inside any
        // one stage.
        game.backToChoose = Host.Ui<Button>(canvas, "BackToChoose");

        game.Stage0Steps = SceneKit.Children(game.stages[0].transform, "Step", 3, true);
        Transform ear = game.Stage0Steps[0].transform;
        game.hotspots = Enumerable.Range(0, 3).Select(i => Host.Ui<Button>(ear, "Hotspot" + i)).ToArray();
        game.hotspotPops = SceneKit.Children(ear, "HotspotPop", 3, true);
        game.edSend = Host.Ui<Button>(ear, "edSend");
        game.erduo_cs = SceneKit.Child(ear, "erduo_cs");
        game.edNext = Host.Ui<Button>(ear, "edNext");
        Transform info = game.Stage0Steps[1].transform;
        game.infoToggleGroup = Host.Ui<ToggleGroup>(info, "InfoToggleGroup");
        game.infoToggles = Enumerable.Range(0, 4).Select(i => Host.Ui<Toggle>(info, "InfoToggle" + i)).ToArray();
        // Joining the four toggles to one ToggleGroup makes the group keep at most one of them on
        // at a time.
        foreach (Toggle toggle in game.infoToggles)
        {
            toggle.group = game.infoToggleGroup;
        }
        game.infoNext = Host.Ui<Button>(info, "InfoNext");
        // Stage 1's two steps get no controls of their own here.
        game.Stage1Steps = SceneKit.Children(game.stages[1].transform, "Step", 2, true);

        game.Stage2Steps = SceneKit.Children(game.stages[2].transform, "Step", 1, true);
        Transform rhythm = game.Stage2Steps[0].transform;
        game.stage2MiddleTime = Host.Ui<TextMeshProUGUI>(rhythm, "MiddleTime");
        game.stage2Time = Host.Ui<TextMeshProUGUI>(rhythm, "Time");
        game.stage2Score = Host.Ui<TextMeshProUGUI>(rhythm, "Score");
        game.stage2Progress = Host.Ui<Image>(rhythm, "Progress");
        game.stage2Progress2 = Host.Ui<Image>(rhythm, "Progress2");
        game.tuneRect = Host.Ui<RectTransform>(rhythm, "TuneRect");
        game.tuneRect.sizeDelta = new Vector2(800, 1000);
        game.dropSpeed = -500;
        game.tunes = new RectTransform[4];
        game.tonePrefabs = new GameObject[4];
        game.toneImgs = new ShowHide[4];
        game.audioBtns = new Button[4];
        // Column centres follow x = -300 + 200i, giving -300, -100, 100 and 300, all at y -419.6.
        // Around the centre they span TuneRect's 800 width in four equal parts.
        for (int i = 0; i < 4; i++)
        {
            game.tunes[i] = Host.Ui<RectTransform>(game.tuneRect, "Tune" + i);
            game.tunes[i].localPosition = new Vector3(-300 + 200 * i, -419.6f, 0);
            game.tonePrefabs[i] = SceneKit.Child(rhythm, "TonePrefab" + i, false);
            game.toneImgs[i] = Host.Ui<ShowHide>(rhythm, "ToneImg" + i);
            game.audioBtns[i] = Host.Ui<Button>(rhythm, "AudioBtn" + i);
        }
        game.shengbo = Host.Ui<UiParticles.UiParticles>(rhythm, "shengbo");
        game.stage2Pop = SceneKit.Child(rhythm, "Stage2Pop");
        game.stage2PopClose = Host.Ui<Button>(game.stage2Pop.transform, "Close");
        game.endGamePad = SceneKit.Child(rhythm, "EndGamePad", false);
        game.endText = Host.Ui<TextMeshProUGUI>(game.endGamePad.transform, "EndText");
        game.replay = Host.Ui<Button>(game.endGamePad.transform, "Replay");
        game.back = Host.Ui<Button>(game.endGamePad.transform, "Back");
    }
}
