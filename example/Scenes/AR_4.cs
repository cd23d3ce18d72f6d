using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static I10aKit;

/// <summary>
/// AR_4 insects: seven insects on the "Animal" layer before the camera, the net, the catch and
/// knowledge panels, the collection book, and the "animal" sketch group that renders the models.
/// </summary>
public static class AR_4Scene
{
    private static readonly string[] Insects = { "zhonghuahuang", "mifeng", "chan", "wenzi", "cangying", "hudie", "qingting" };

    public static void Build()
    {
        LayerMask.SetLayerName(8, "Animal");
        Camera cam = Cam("Camera", new Vector3(0, 10, 0));
        Transform world = Thing(null, "Animals").transform;
        for (int i = 0; i < Insects.Length; i++)
        {
            GameObject insect = Thing(world, Insects[i]);
            insect.layer = 8;
            insect.transform.position = new Vector3(-12 + 4 * i, 6 + i % 3 * 3, 30);
            insect.transform.localScale = Vector3.one * 2;
            insect.AddComponent<BoxCollider>();
        }

        SketchController sketch = Thing(null, "AnimalSketch").AddComponent<SketchController>();
        sketch.groupName = "animal";
        sketch.sketchCamera = Cam("SketchCamera", new Vector3(0, -100, -5));
        sketch.desk = Thing(sketch.transform, "Desk").transform;
        sketch.sketches = Insects.Select(n => Thing(sketch.desk, n, false)).ToArray();

        Transform canvas = Host.Canvas("AR_4Canvas");
        Logic_AR_4 logic = Thing(null, "Logic_AR_4").AddComponent<Logic_AR_4>();
        logic.mainCamera = cam;
        logic.wangzi = Thing(world, "wangzi");
        logic.gameDesc = Ui(canvas, "GameDesc", false);
        logic.gameDescExitBtn = Btn(logic.gameDesc.transform, "Exit");
        logic.tip = Ui(canvas, "Tip").AddComponent<RenvaDex.Game.ShowHide>();
        logic.catchPage = Ui(canvas, "CatchPage", false);
        logic.book = Ui(canvas, "Book");
        logic.floatingItems = Insects.Select(n => Ui(canvas, n).AddComponent<FloatingItem>()).ToArray();
        foreach (FloatingItem item in logic.floatingItems)
        {
            Host.Ui<Image>(item.transform, "on").color = Color.clear;
        }

        Transform knowledge = (logic.knowledge = Ui(canvas, "Knowledge", false)).transform;
        logic.sketchImage = SketchImage(knowledge, "SketchImage");
        logic.eatImages = Enumerable.Range(0, 5).Select(i => Ui(knowledge, "Eat" + i, false)).ToArray();
        logic.soundBtn = Btn(knowledge, "Sound");
        logic.eatBtn = Btn(knowledge, "Eat");
        logic.soundBtn.gameObject.AddComponent<CanvasGroup>();
        logic.eatBtn.gameObject.AddComponent<CanvasGroup>();
        logic.knowledgeName = Text(knowledge, "Name");
        logic.knowledgeTitle = Text(knowledge, "Title");
        logic.knowledgeContent = Text(knowledge, "Content");
        logic.knowledgeClose = Btn(knowledge, "Close");

        logic.bookModel = Thing(null, "BookModel");
        logic.bookModel.AddComponent<Animator>();
        logic.bookAnimalModels = Insects.Select(n => Thing(logic.bookModel.transform, n)).ToArray();
        logic.bookModelSync = Host.Ui<ObjectMarkerUISync>(canvas, "BookMarker");
        logic.bookModelBg = Ui(canvas, "BookBg", false);
        Transform page = (logic.bookPage = Ui(canvas, "BookPage", false)).transform;
        logic.bookSketchImage = SketchImage(page, "SketchImage");
        logic.bookBtns = Insects.Select(n => Btn(page, n)).ToArray();
        logic.bookExit = Btn(page, "Exit");

        logic.gameEnd = Ui(canvas, "GameEnd", false);
        logic.close = Btn(logic.gameEnd.transform, "Close");
        logic.retry = Btn(logic.gameEnd.transform, "Retry");
    }

    private static SketchImage SketchImage(Transform parent, string name)
    {
        SketchImage image = Host.Ui<RawImage>(parent, name).gameObject.AddComponent<SketchImage>();
        image.sketchGroup = "animal";
        image.supportRotate = true;
        return image;
    }
}
