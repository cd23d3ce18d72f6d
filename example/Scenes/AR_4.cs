/*
 * Builds the insect scene in code: seven insect nodes on layer 8 in front of a camera, a sketch
 * controller whose sketches mirror those insects, and a canvas of panels whose references are all
 * handed to one Logic_AR_4 component. The Insects array drives every per-insect list, so the
 * sketches, floating items, book models and book buttons share its order, and index i means the
 * same insect in each of them. Every field Logic_AR_4 uses is assigned here, so Build has to run
 * before that component reads them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// AR_4 insects: seven insects on the "Animal" layer before the camera, the net, the catch and
/// knowledge panels, the collection book, and the "animal" sketch group that renders the models.
/// </summary>
public static class AR_4Scene
{
    /// <summary>
    /// Order matters: each name's index is reused as the insect's index in four arrays built below,
    /// so inserting a name shifts all of them together.
    /// </summary>
    private static readonly string[] Insects = { "zhonghuahuang", "mifeng", "chan", "wenzi", "cangying", "hudie", "qingting" };

    public static void Build()
    {
        // Each insect below is put on this same layer index 8, so the two numbers must change
        // together.
        LayerMask.SetLayerName(8, "Animal");
        Camera cam = Camera("Camera", new Vector3(0, 10, 0));
        Transform world = Node(null, "Animals").transform;
        for (int i = 0; i < Insects.Length; i++)
        {
            GameObject insect = Node(world, Insects[i]);
            insect.layer = 8;
            // Spreads the insects along x in steps of 4 and cycles heights 6, 9, 12 (i % 3 * 3
            // groups as (i % 3) * 3): i = 0 sits at (-12, 6, 30), i = 4 at (4, 9, 30), i = 6 at
            // (12, 6, 30).
            insect.transform.position = new Vector3(-12 + 4 * i, 6 + i % 3 * 3, 30);
            insect.transform.localScale = Vector3.one * 2;
            // A BoxCollider gives each insect a physics shape; without one, raycasts on this layer
            // would pass through it.
            insect.AddComponent<BoxCollider>();
        }

        SketchController sketch = Node(null, "AnimalSketch").AddComponent<SketchController>();
        // The same group string is written into every SketchImage by the helper at the end of this
        // class; keep the two strings equal.
        sketch.groupName = "animal";
        sketch.sketchCamera = Camera("SketchCamera", new Vector3(0, -100, -5));
        sketch.desk = Node(sketch.transform, "Desk").transform;
        sketch.sketches = Insects.Select(n => Node(sketch.desk, n, false)).ToArray();

        Transform canvas = Host.Canvas("AR_4Canvas");
        Logic_AR_4 logic = Node(null, "Logic_AR_4").AddComponent<Logic_AR_4>();
        logic.mainCamera = cam;
        logic.wangzi = Node(world, "wangzi");
        logic.gameDesc = Child(canvas, "GameDesc", false);
        logic.gameDescExitBtn = Button(logic.gameDesc.transform, "Exit");
        logic.tip = Child(canvas, "Tip").AddComponent<RenvaDex.Game.ShowHide>();
        logic.catchPage = Child(canvas, "CatchPage", false);
        logic.book = Child(canvas, "Book");
        logic.floatingItems = Insects.Select(n => Child(canvas, n).AddComponent<FloatingItem>()).ToArray();
        foreach (FloatingItem item in logic.floatingItems)
        {
            // Color.clear is fully transparent, so each item's "on" image starts invisible.
            Host.Ui<Image>(item.transform, "on").color = Color.clear;
        }

        // Stores the panel in the field and takes its transform in one expression; the knowledge
        // controls below are created under it.
        Transform knowledge = (logic.knowledge = Child(canvas, "Knowledge", false)).transform;
        logic.sketchImage = SketchImage(knowledge, "SketchImage");
        logic.eatImages = Children(knowledge, "Eat", 5);
        logic.soundBtn = Button(knowledge, "Sound");
        logic.eatBtn = Button(knowledge, "Eat");
        logic.soundBtn.gameObject.AddComponent<CanvasGroup>();
        logic.eatBtn.gameObject.AddComponent<CanvasGroup>();
        logic.knowledgeName = Text(knowledge, "Name");
        logic.knowledgeTitle = Text(knowledge, "Title");
        logic.knowledgeContent = Text(knowledge, "Content");
        logic.knowledgeClose = Button(knowledge, "Close");

        logic.bookModel = Node(null, "BookModel");
        logic.bookModel.AddComponent<Animator>();
        // The book models are children of bookModel, so the Animator added to it sits above all
        // seven.
        logic.bookAnimalModels = Insects.Select(n => Node(logic.bookModel.transform, n)).ToArray();
        logic.bookModelSync = Host.Ui<ObjectMarkerUISync>(canvas, "BookMarker");
        logic.bookModelBg = Child(canvas, "BookBg", false);
        Transform page = (logic.bookPage = Child(canvas, "BookPage", false)).transform;
        logic.bookSketchImage = SketchImage(page, "SketchImage");
        logic.bookBtns = Insects.Select(n => Button(page, n)).ToArray();
        logic.bookExit = Button(page, "Exit");

        logic.gameEnd = Child(canvas, "GameEnd", false);
        logic.close = Button(logic.gameEnd.transform, "Close");
        logic.retry = Button(logic.gameEnd.transform, "Retry");
    }

    /// <summary>
    /// Used by both the knowledge panel and the book page, so both RawImages get the "animal" group
    /// and rotation support.
    /// </summary>
    private static SketchImage SketchImage(Transform parent, string name)
    {
        SketchImage image = Host.Ui<RawImage>(parent, name).gameObject.AddComponent<SketchImage>();
        image.sketchGroup = "animal";
        image.supportRotate = true;
        return image;
    }
}
