/*
 * Builds the robot scene. It makes one pair of audio players, the robot and the controller first,
 * then shares them, so the controller and each drag part hold the same two players. The four parts
 * are laid out in rows: a drag part on the left and a slot on the right at the same height, with a
 * child of the same name on the robot. The controller gets its buttons in a fixed order, and the
 * photo area starts fully transparent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// AR_24 robot: the static robot with a hidden piece per part, the dancing robot, the backdrop,
/// the title, the four parts each with its slot on the robot, the flow buttons and the photo frame.
/// </summary>
public static class AR_24Scene
{
    public static void Build()
    {
        Transform sounds = new GameObject("Audio").transform;
        AudioPlayer click = Player(sounds, "audioPlayer1"), sound = Player(sounds, "audioPlayer2");
        AR_24_RobotShow robot = Node(null, "Robot", Vector3.zero).gameObject.AddComponent<AR_24_RobotShow>();

        RectTransform canvas = Host.Canvas("Canvas");
        AR_24_Contro contro = Host.Ui<AR_24_Contro>(canvas, "Contro");
        contro.audioPlayer1 = click;
        contro.audioPlayer2 = sound;
        contro.robot = robot.gameObject;
        contro.danceRobot = Node(null, "DanceRobot", Vector3.zero).gameObject;
        contro.danceRobot.AddComponent<Animator>();
        contro.spr = Node(null, "Bg", new Vector3(0, 0, 10)).gameObject.AddComponent<SpriteRenderer>();
        contro.canvasGroup = Host.Ui<CanvasGroup>(contro.transform, "CanvasGroup").gameObject;
        contro.anim = Child(contro.transform, "Anim");
        contro.tip = Host.Ui<RectTransform>(contro.transform, "Tip");
        contro.elements = Host.Ui<RectTransform>(contro.transform, "Elements");
        RectTransform slots = Host.Ui<RectTransform>(contro.transform, "Slots");
        for (int i = 0; i < 4; i++)
        {
            Node(robot.transform, "Part" + i, Vector3.zero);
            RectTransform slot = Host.Ui<RectTransform>(slots, "Slot" + i);
            // Rows step down by 200 from 300, so i = 0 gives y 300 and i = 3 gives y -300. The
            // slot sits at x 300 and the part at x -600 on the same row.
            slot.anchoredPosition = new Vector2(300, 300 - 200 * i);
            AR_24_Drag part = Host.Ui<AR_24_Drag>(contro.elements, "Part" + i);
            ((RectTransform)part.transform).anchoredPosition = new Vector2(-600, 300 - 200 * i);
            part.audioPlayer1 = click;
            part.audioPlayer2 = sound;
            // Each part's checkRects holds just the slot of its own row, so part i gets slot i
            // alone.
            part.checkRects = new[] { slot };
        }
        contro.pop_title = Host.Ui<Image>(contro.transform, "PopTitle").rectTransform;
        Pad(Host.Ui<RectTransform>(contro.pop_title, "Icon"), 1);
        Host.Ui<Button>(contro.pop_title.GetChild(0), "Close");
        // The array order Start, Dance, Photo, TakePhoto, Complete is the index order the
        // controller receives.
        contro.buttons = new[] { "Start", "Dance", "Photo", "TakePhoto", "Complete" }.Select(n => Host.Ui<Button>(contro.transform, n)).ToArray();
        contro.photoArea = Host.Ui<RawImage>(contro.transform, "PhotoArea");
        contro.photoArea.color = new Color(1, 1, 1, 0);
        End(canvas);
    }
}
