/*
 * Builds the senses-and-brain exhibit: the man in world space, three audio players under one Audio
 * object, and the AR_18_UIContro canvas with an object page and a hidden brain page. Objects
 * drives every per-object list, so each list gets one child per name in the same order, from
 * buttons and labels to board pages and the Normal/Press sprites. PosBrain and AR_18_Board share
 * the controller and its first audio player.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// AR_18 senses and brain: the man with his head anchor, the music, the object page (title, six
/// objects and their names, reactions, brain overlay, name labels, detail board, marks, tips) and
/// the brain page (region buttons, brain picture, end button).
/// </summary>
public static class AR_18Scene
{
    /// <summary>
    /// Every per-object list below is built in this order, so index i names the same object in each
    /// of them.
    /// </summary>
    private static readonly string[] Objects = { "Painting", "Flower", "Towel", "Cake", "Ear", "Balance" };

    public static void Build()
    {
        MainCamera(new Vector3(0, 0, -20));
        Transform sounds = new GameObject("Audio").transform;
        // The man stands at y -10 with scale 7.3. The head anchor's local y of 1.5 therefore puts
        // it at world y 0.95 (-10 + 1.5 × 7.3), near the line of sight of the camera at z -20.
        Animator man = Node(null, "Man", new Vector3(1.17f, -10f, 0f)).gameObject.AddComponent<Animator>();
        man.transform.localScale = Vector3.one * 7.3f;
        Transform head = Node(man.transform, "Head", new Vector3(0, 1.5f, 0));

        RectTransform canvas = Host.Canvas("Canvas");
        AR_18_UIContro contro = Host.Ui<AR_18_UIContro>(canvas, "UIContro");
        contro.audioPlayer1 = Player(sounds, "audioPlayer1");
        contro.audioPlayer2 = Player(sounds, "audioPlayer2");
        // The background music plays on the Music track and loops, starting when enabled at volume
        // 0.74. Its clip name is the one listed for AR_18 in Host.Sounds.
        contro.bgm = Player(sounds, "bgm", "背景音乐", TrackType.Music, true);
        contro.bgm.volume = 0.74f;
        contro.bgm.playOnEnable = true;
        contro.man = man;

        RectTransform page = Host.Ui<RectTransform>(contro.transform, "Objects");
        contro.popTitle = Host.Ui<Image>(page, "PopTitle").rectTransform;
        Pad(Host.Ui<RectTransform>(contro.popTitle, "Panel"), 1);
        // Child 0 of popTitle is the Panel just made, so the Close button goes inside the panel.
        Host.Ui<Button>(contro.popTitle.GetChild(0), "Close");
        contro.btnsCg = Host.Ui<CanvasGroup>(page, "Buttons");
        contro.btnsNameCg = Host.Ui<CanvasGroup>(page, "Names");
        foreach (string name in Objects)
        {
            Host.Ui<Button>(contro.btnsCg.transform, name);
            Host.Ui<RectTransform>(contro.btnsNameCg.transform, name);
        }
        contro.hua = Host.Ui<UnityArmatureComponent>(page, "Hua");
        contro.fen = Child(page, "Fen");
        contro.xian = Child(page, "Xian");
        contro.cake = Child(page, "CakeBite");
        contro.earpods = Child(page, "Earpods");
        contro.circle = Host.Ui<Image>(page, "Circle");
        contro.enterBtn = Host.Ui<Button>(page, "Enter");
        contro.tip1 = Host.Ui<RectTransform>(page, "Tip1");
        contro.tip2 = Host.Ui<RectTransform>(page, "Tip2");
        // complete is built as a CanvasGroup object but is stored as its RectTransform.
        contro.complete = Host.Ui<CanvasGroup>(page, "Complete").GetComponent<RectTransform>();

        PosBrain brain = Host.Ui<PosBrain>(page, "PosBrain");
        brain.gameObject.AddComponent<Image>();
        brain.gameObject.AddComponent<Button>();
        brain.pos = head;
        brain.earpods = (RectTransform)contro.earpods.transform;
        brain.contro = contro;
        brain.audioPlayer1 = contro.audioPlayer1;
        AR_18_ShowName label = Host.Ui<AR_18_ShowName>(page, "ShowName");
        AR_18_Board board = Host.Ui<AR_18_Board>(page, "Board");
        board.gameObject.AddComponent<Image>();
        board.gameObject.AddComponent<CanvasGroup>();
        board.contro = contro;
        board.audioPlayer1 = contro.audioPlayer1;
        RectTransform boards = Host.Ui<RectTransform>(board.transform, "Pages");
        Host.Ui<Button>(board.transform, "Close");
        foreach (string name in Objects)
        {
            Host.Ui<Image>(contro.complete, name);
            Host.Ui<Image>(brain.transform, name);
            Host.Ui<RectTransform>(label.transform, name);
            Host.Ui<RectTransform>(boards, name);
        }

        // The brain page starts hidden. Its region buttons and images follow the same six names.
        RectTransform brainPage = Host.Ui<RectTransform>(contro.transform, "Brain");
        brainPage.gameObject.SetActive(false);
        contro.tip3 = Host.Ui<RectTransform>(brainPage, "Tip3");
        contro.content = Host.Ui<RectTransform>(brainPage, "Content");
        contro.brainImg = Host.Ui<Image>(brainPage, "BrainImg").rectTransform;
        contro.endBtn = Host.Ui<Button>(brainPage, "End");
        contro.brainDark = Sprite("brainDark");
        contro.textNormal = Objects.Select(n => Sprite(n + "Normal")).ToArray();
        contro.textPress = Objects.Select(n => Sprite(n + "Press")).ToArray();
        foreach (string name in Objects)
        {
            // Each brain region button also gets an Image on the same object.
            Host.Ui<Button>(contro.content, name).gameObject.AddComponent<Image>();
            Host.Ui<Image>(contro.brainImg, name);
        }
        End(canvas);
    }
}
