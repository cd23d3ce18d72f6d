using System.Linq;
using easyar;
using HighlightingSystem;
using RenvaDex.Game;
using UnityEngine;
using UnityEngine.UI;
using static I10bKit;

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
        ar.mainCamera = new GameObject("MainCamera").AddComponent<Camera>();
        ar.blackCamera = new GameObject("BlackCamera");
        ar.background = Go(canvas, "Background");
        ar.pop = Go(canvas, "Pop");
        ar.popExitButton = Btn(ar.pop.transform, "Exit");

        ar.model = new GameObject("DNA");
        ar.highlighter_DNA = ar.model.AddComponent<Highlighter>();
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
            ar.highlighter_sub_pds[i] = new GameObject("SubPd" + i, typeof(BoxCollider)).AddComponent<Highlighter>();
            ar.highlighter_sub_pds[i].transform.position = new Vector3(3f * i - 4.5f, 0f, 10f);
            ar.dnapds[i].transform.SetParent(ar.model.transform);
            ar.highlighter_sub_pds[i].transform.SetParent(ar.model.transform);
        }
        ar.TAGC = "TAGC".Select(c => new GameObject(c.ToString()).AddComponent<Highlighter>()).ToArray();
        foreach (Highlighter b in ar.TAGC)
        {
            b.transform.SetParent(ar.model.transform);
            b.gameObject.SetActive(false);
        }
        ar.arrow = Go(canvas, "Arrow", false);
        ar.tips = Gos(canvas, "Tip", 7);

        ar.knowledgePad = Go(canvas, "KnowledgePad", false);
        ar.knowledgeCloseBtn = Btn(ar.knowledgePad.transform, "Close");
        ar.scanBtn = Btn(canvas, "ScanBtn", false);
        ar.scanPad = Go(canvas, "ScanPad", false);
        ar.foundDnaAnims = Enumerable.Range(0, 4).Select(i => Go(ar.scanPad.transform, "Dna" + i).transform).ToArray();
        ar.foundText = Go(ar.scanPad.transform, "FoundText").AddComponent<ShowHide>();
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

        ar.DNAEnd = Go(canvas, "DNAEnd", false);
        ar.combineDnaBtn = Btn(ar.DNAEnd.transform, "Combine");
        ar.combineDnaPad = Go(canvas, "CombineDnaPad", false);
        // Each piece's slot lies over its place on the helix.
        MoveToRectReceiver[] slots = ar.highlighter_sub_pds.Select(sub => ar.mainCamera.WorldToScreenPoint(sub.transform.position))
            .Select((p, i) => Slot(ar.combineDnaPad.transform, "Slot" + i, i, p.x, p.y)).ToArray();
        ar.combineDnas = Enumerable.Range(0, 4).Select(i => Piece(ar.combineDnaPad.transform, "Piece" + i, i, 300f + 400f * i, 150f, slots)).ToArray();

        ar.TAGCBtns = "TAGC".Select(c => Btn(canvas, c + "Btn", false)).ToArray();
        ar.TAGCPops = Gos(canvas, "TAGCPop", 4);
        ar.gameEnd = Go(canvas, "GameEnd", false);
        ar.retryButton = Btn(ar.gameEnd.transform, "Retry");
        ar.homeButton = Btn(ar.gameEnd.transform, "Home");
    }
}
