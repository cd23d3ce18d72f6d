/*
 * Builds the engine mystery game under an EngineMysteryMgr: sound players, the intro and map
 * pages, a road map with six enemies and three tracks, the player's car, and four engine panels.
 * The manager gets the map, the car, the tracks and the starting track, and the car's IdeEvnet
 * calls its GameFailed. Enemy and track x positions share the pattern 200 - 200 * k, so enemy i
 * sits over track i % 3 and the car starts on the middle track.
 */
using RenvaDex.Game;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The engine mystery: a three-lane road map with six enemies (triggers) along it, two on each lane
/// in turn, the player's car (a Collider2D) with its health, the car's looping sound on a fixed
/// channel, and four engine panels (performance, question, success); the last success page is the
/// victory page.
/// </summary>
public static class EngineMysteryMgrScene
{
    public static void Build()
    {
        RectTransform canvas = Host.Canvas("EngineMysteryCanvas");
        EngineMysteryMgr mgr = Host.Ui<EngineMysteryMgr>(canvas, "EngineMystery");
        Transform root = mgr.transform;
        mgr.gyroManager = root.gameObject.AddComponent<GyroManager>();
        Host.Ui<Animator>(root, "ScheduleAnim");
        Host.Ui<Animator>(root, "PrepareAnim");
        Player(root, "VictorySound", "发动机关卡胜利");
        // The car sound loops on channel 0.
        Player(root, "XiaoQiCheAudioPlayer", "小汽车行驶", loop: true).channel = 0;
        Player(root, "CorrectSound", "发动机答对");
        Player(root, "ErrorSound", "发动机答错");
        Page(root, "page_1_Interact", "page_1_InteractExit", true);
        Page(root, "ExplainMap");

        Transform plane = Page(root, "MapPlane", shown: true).transform;
        RectTransform map = Host.Ui<RectTransform>(plane, "Map");
        for (int i = 0; i < 6; i++)
        {
            RectTransform enemy = (RectTransform)Host.Ui<EnemyMgr>(map, "Enemy_" + i).transform;
            enemy.gameObject.AddComponent<Animator>();
            // The enemies are triggers tagged "enemy"; the car's collider below is not set as a
            // trigger.
            enemy.gameObject.AddComponent<Collider2D>().isTrigger = true;
            enemy.tag = "enemy";
            // Enemy i sits at x = 200 - 200 * (i % 3), y = 1000 + 600 * i: enemy 0 at (200, 1000),
            // enemy 4 at (0, 3400) and enemy 5 at (-200, 4000).
            enemy.anchoredPosition = new Vector2(200 - 200 * (i % 3), 1000 + 600 * i);
        }
        RectTransform[] tracks = new RectTransform[3];
        for (int i = 0; i < 3; i++)
        {
            tracks[i] = Host.Ui<RectTransform>(plane, "Track_" + i);
            // Track 0 is at x = 200, track 1 at 0 and track 2 at -200, all at y = -300.
            tracks[i].anchoredPosition = new Vector2(200 - 200 * i, -300);
        }
        CarMgr car = Host.Ui<CarMgr>(plane, "Player");
        car.gameObject.AddComponent<Animator>();
        car.gameObject.AddComponent<Collider2D>();
        ((RectTransform)car.transform).anchoredPosition = tracks[1].anchoredPosition;
        Player(car.transform, "AudioPlayer", "小汽车撞击");
        // The health text starts at "5".
        Text(car.transform, "BloodVolume", "5");
        for (int i = 1; i <= 4; i++)
        {
            Page(car.transform, "Player_" + i);
        }
        Page(plane, "GameFailed", "TryAgain");

        mgr.EngineObtains = new EngineObtain[4];
        // One correct option per engine; the null for engine 4 marks the panel that has no
        // question.
        string[] answers = { "A", "C", "D", null };
        for (int i = 0; i < 4; i++)
        {
            Transform engine = Page(root, "Engine_" + (i + 1) + "_Plane").transform;
            mgr.EngineObtains[i] = engine.gameObject.AddComponent<EngineObtain>();
            mgr.EngineObtains[i].RightAnswers = answers[i];
            Page(engine, "Performance", "GoOn");
            // Engines 1 to 3 each get a question with options A to D, each option with its own
            // "mistake" page, plus an answer text and a QueDing button.
            if (answers[i] != null)
            {
                Transform question = Page(engine, "Question").transform;
                foreach (string option in new[] { "A", "B", "C", "D" })
                {
                    Page(Host.Ui<Button>(question, option).transform, "mistake");
                }
                Text(question, "answer");
                Host.Ui<Button>(question, "QueDing");
                Page(engine, "Succeed", "ToExperience");
            }
            else
            {
                // Engine 4 instead gets a Succeed page with a ReturnToHome button.
                Host.Ui<Button>(Page(engine, "Succeed", "tryAgain").transform, "ReturnToHome");
            }
        }
        mgr.Map = map;
        // The map's move target is the offset (0, -5000).
        mgr.MoveMapTarget = new Vector2(0, -5000);
        mgr.Player = (RectTransform)car.transform;
        mgr.tracks = tracks;
        mgr.currentTracks = 1;
        car.IdeEvnet.AddListener(mgr.GameFailed);
    }
}
