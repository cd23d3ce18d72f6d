/*
 * Builds the DNA exhibit around Logic_AR_17. It creates the camera with pointer hover, the DNA
 * model with its fragment and base highlighters, the canvas panels, a separate AR session with
 * four card targets, and the drag-and-drop combine pad. The combine slots are placed from the
 * camera's view of the fragment positions, so the camera and those positions must exist before the
 * slots are built.
 */
using System.Linq;
using easyar;
using HighlightingSystem;
using RenvaDex.Game;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// AR_17 DNA: the DNA model turned by the UI, its fragment slots, the knowledge board, the scan
/// with the four DNA cards, the combine pad, the four bases and the end panel.
/// </summary>
public static class AR_17Scene
{
    public static void Build()
    {
        RectTransform canvas = Host.Canvas("AR_17Canvas");
        Logic_AR_17 ar = new GameObject("Logic_AR_17").AddComponent<Logic_AR_17>();
        ar.mainCamera = MainCamera();
        // Hits reported by the pointer raycaster go to the logic's onHover.
        ar.gameObject.AddComponent<PointerRaycaster>().onHit.AddListener(ar.onHover);
        ar.blackCamera = new GameObject("BlackCamera");
        ar.background = Child(canvas, "Background");
        ar.pop = Child(canvas, "Pop");
        ar.popExitButton = Button(ar.pop.transform, "Exit");

        ar.model = new GameObject("DNA");
        ar.highlighter_DNA = ar.model.AddComponent<Highlighter>();
        // The model turner sits on the canvas as ModelUI. It is kept both as dnaRoatte and,
        // through its object, as modelUI.
        ar.dnaRoatte = Turner(canvas, "ModelUI", ar.model, 17, ar.mainCamera);
        ar.modelUI = ar.dnaRoatte.gameObject;
        ar.jiyin = new GameObject("Jiyin", typeof(MeshRenderer));
        ar.jiyin.transform.SetParent(ar.model.transform, false);
        ar.dnapds = new GameObject[4];
        ar.highlighter_pds = new Highlighter[4];
        ar.highlighter_sub_pds = new Highlighter[4];
        for (int i = 0; i < 4; i++)
        {
            ar.highlighter_pds[i] = new GameObject("Pd" + i).AddComponent<Highlighter>();
            ar.dnapds[i] = ar.highlighter_pds[i].gameObject;
            // Only the sub pieces carry a BoxCollider. Each is placed before parenting: for i from
            // 0 to 3, x is -4.5, -1.5, 1.5 and 4.5, three apart around the centre, at z 10. The
            // default SetParent keeps these world positions.
            ar.highlighter_sub_pds[i] = new GameObject("SubPd" + i, typeof(BoxCollider)).AddComponent<Highlighter>();
            ar.highlighter_sub_pds[i].transform.position = new Vector3(3f * i - 4.5f, 0f, 10f);
            ar.dnapds[i].transform.SetParent(ar.model.transform);
            ar.highlighter_sub_pds[i].transform.SetParent(ar.model.transform);
        }
        // One hidden highlighter is made per letter, named "T", "A", "G" and "C" in that order.
        // The base buttons below are built in the same order.
        ar.TAGC = "TAGC".Select(c => new GameObject(c.ToString()).AddComponent<Highlighter>()).ToArray();
        foreach (Highlighter b in ar.TAGC)
        {
            b.transform.SetParent(ar.model.transform);
            b.gameObject.SetActive(false);
        }
        ar.arrow = Child(canvas, "Arrow", false);
        ar.tips = Children(canvas, "Tip", 7);

        ar.knowledgePad = Child(canvas, "KnowledgePad", false);
        ar.knowledgeCloseBtn = Button(ar.knowledgePad.transform, "Close");
        ar.scanBtn = Button(canvas, "ScanBtn", false);
        ar.scanPad = Child(canvas, "ScanPad", false);
        ar.foundDnaAnims = Enumerable.Range(0, 4).Select(i => Child(ar.scanPad.transform, "Dna" + i).transform).ToArray();
        ar.foundText = Child(ar.scanPad.transform, "FoundText").AddComponent<ShowHide>();
        // A second ARSession, inactive at start, whose four card targets dna0 to dna3 all use its
        // single image tracker.
        ar.arMode = new GameObject("ArMode");
        ar.arMode.AddComponent<ARSession>();
        ImageTrackerFrameFilter tracker = new GameObject("ImageTracker").AddComponent<ImageTrackerFrameFilter>();
        tracker.transform.SetParent(ar.arMode.transform);
        ar.dnas = Enumerable.Range(0, 4).Select(i => new GameObject("dna" + i).AddComponent<ImageTargetController>()).ToArray();
        foreach (ImageTargetController card in ar.dnas)
        {
            card.transform.SetParent(ar.arMode.transform);
            card.Tracker = tracker;
        }
        ar.arMode.SetActive(false);

        ar.DNAEnd = Child(canvas, "DNAEnd", false);
        ar.combineDnaBtn = Button(ar.DNAEnd.transform, "Combine");
        ar.combineDnaPad = Child(canvas, "CombineDnaPad", false);
        // Each piece's slot lies over its place on the helix.
        MoveToRectReceiver[] slots = ar.highlighter_sub_pds.Select(sub => ar.mainCamera.WorldToScreenPoint(sub.transform.position))
            .Select((p, i) => Receiver(ar.combineDnaPad.transform, "Slot" + i, OnScreen(p.x, p.y), i)).ToArray();
        // The pieces start in a row at screen x 300, 700, 1100 and 1500, y 150. Piece i carries id
        // i and is given all four slots, and each slot was built with its own index as its id.
        ar.combineDnas = Enumerable.Range(0, 4).Select(i => Piece(ar.combineDnaPad.transform, "Piece" + i, OnScreen(300f + 400f * i, 150f), i, slots)).ToArray();

        ar.TAGCBtns = "TAGC".Select(c => Button(canvas, c + "Btn", false)).ToArray();
        ar.TAGCPops = Children(canvas, "TAGCPop", 4);
        ar.gameEnd = Child(canvas, "GameEnd", false);
        ar.retryButton = Button(ar.gameEnd.transform, "Retry");
        ar.homeButton = Button(ar.gameEnd.transform, "Home");
    }
}
