/*
 * Covers two drag systems on a bare canvas: MoveToRect pieces with a MoveToRectReceiver, and
 * RenvaDexDragMgr in its UI, UI-to-scene and scene modes. Every listener appends to log, so the
 * tests fix both where each drop ends up and the exact order of the events it raises.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Visitor;

public class DragDropTests : EngineTest
{
    /// <summary>
    /// Shared by all pieces and managers in a test; it is emptied only where a test calls Clear.
    /// </summary>
    private readonly List<string> log = new List<string>();
    private readonly Transform canvas;

    public DragDropTests()
    {
        // A new canvas is made in the constructor, so each test starts with its own; Rect then
        // places children at screen coordinates through their world position.
        canvas = new GameObject("Canvas", typeof(Canvas)).transform;
    }

    private RectTransform Rect(string name, Vector2 screen)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(canvas, false);
        go.transform.position = screen;
        return (RectTransform)go.transform;
    }

    private static void Near(Vector2 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector2.Distance(expected, actual) < tolerance, $"expected {expected}, was {actual}");
    }

    private MoveToRect Piece(string name, int id, Vector2 screen, MoveToRectReceiver slot)
    {
        var piece = Rect(name, screen).gameObject.AddComponent<MoveToRect>();
        piece.uniqueId = id;
        // With lerpSpeed 10 the eases finish within the 1.5-second runs below.
        piece.lerpSpeed = 10;
        piece.TargetRects = new[] { slot };
        piece.onSelected.AddListener(() => log.Add(name + " selected"));
        piece.onUnSelected.AddListener(() => log.Add(name + " released"));
        piece.onComplete.AddListener(() => log.Add(name + " complete"));
        piece.onWrong.AddListener(() => log.Add(name + " wrong"));
        piece.onMoveAtBack.AddListener(() => log.Add(name + " back"));
        return piece;
    }

    [Fact]
    public void PiecesDroppedOnTheirReceiverEaseOntoItAndAWrongDropEasesBack()
    {
        MoveToRect a = null, b = null;
        MoveToRectReceiver slot = null;
        EngineLoop.Build(() =>
        {
            slot = Rect("Slot", new Vector2(1000, 500)).gameObject.AddComponent<MoveToRectReceiver>();
            // The slot accepts ids 1 and 2 and raises onComplete once both have arrived.
            slot.receiveIds = new[] { 1, 2 };
            slot.onComplete.AddListener(() => log.Add("slot full"));
            a = Piece("A", 1, new Vector2(200, 200), slot);
            b = Piece("B", 2, new Vector2(200, 800), slot);
        });

        a.OnBeginDrag(Pointer(new Vector2(200, 200)));
        a.OnDrag(Pointer(new Vector2(2500, 600)));
        // A drag past the right edge keeps y 600 but clamps x to 1920.
        Near(new Vector2(1920, 600), a.transform.position);
        a.OnEndDrag(Pointer(new Vector2(2500, 600)));
        // Ending the drag away from the slot raises wrong, then released, then back as the piece
        // eases to its start.
        EngineLoop.Run(1.5f);
        Near(new Vector2(200, 200), a.transform.position);
        Assert.False(a.isComplete);

        Drag(b, new Vector2(200, 800), new Vector2(960, 470));
        Assert.True(b.isComplete);
        // B ends at (960,470) and A at (1030,520), both off the slot centre (1000,500), yet both
        // complete. A brings the second id, so "slot full" is logged before "A complete".
        Drag(a, new Vector2(200, 200), new Vector2(1030, 520));
        EngineLoop.Run(1.5f);
        Near(new Vector2(1000, 500), a.transform.position);
        Assert.True(a.isComplete);
        Assert.Equal(new[] { "A selected", "A wrong", "A released", "A back", "B selected", "B complete", "B released",
            "A selected", "slot full", "A complete", "A released" }, log);
    }

    private RenvaDexDragMgr DragMgr(Transform piece, params Transform[] targets)
    {
        var drag = piece.gameObject.AddComponent<RenvaDexDragMgr>();
        // The piece drags itself and is also the object the end check uses. isAdsorb snaps it to a
        // target, EndWhetherCanStop locks it after a success, and WhetherDragFailedToRestore
        // returns it after a miss.
        drag.DragObject = drag.DetermineTheEnd_DragObject = drag.transform;
        drag.DragTarget = targets;
        drag.isAdsorb = drag.EndWhetherCanStop = drag.WhetherDragFailedToRestore = true;
        drag.OpenDrag.AddListener(() => log.Add("open"));
        drag.ExitDragArae.AddListener(() => log.Add("miss"));
        drag.DragEnd.AddListener(() => log.Add("end"));
        drag.ShutDrag.AddListener(() => log.Add("shut"));
        return drag;
    }

    [Fact]
    public void DragMgrSnapsOntoAnOverlappedTargetAndLocksOrRestoresAfterAMiss()
    {
        RenvaDexDragMgr drag = null;
        EngineLoop.Build(() => drag = DragMgr(Rect("Piece", new Vector2(200, 200)), Rect("T0", new Vector2(1000, 200)), Rect("T1", new Vector2(1000, 800))));
        // One step lets the manager set itself up before the first drag.
        EngineLoop.Step(0.02f);

        // The first drag misses both targets and restores, logging open, shut, miss. The second
        // overlaps T1 and snaps to its centre, logging open, shut, end. The third, made after the
        // success, does not move the piece and logs only shut.
        Drag(drag, new Vector2(200, 200), new Vector2(600, 500));
        Near(new Vector2(200, 200), drag.transform.position);
        Drag(drag, new Vector2(200, 200), new Vector2(950, 760));
        Near(new Vector2(1000, 800), drag.transform.position);
        Drag(drag, new Vector2(1000, 800), new Vector2(500, 500));
        Near(new Vector2(1000, 800), drag.transform.position);
        Assert.Equal(new[] { "open", "shut", "miss", "open", "shut", "end", "shut" }, log);

        // Deactivating and reactivating puts the piece back at its start and makes it draggable
        // again, following the pointer.
        drag.gameObject.SetActive(false);
        drag.gameObject.SetActive(true);
        Near(new Vector2(200, 200), drag.transform.position);
        drag.OnBeginDrag(Pointer(new Vector2(200, 200)));
        drag.OnDrag(Pointer(new Vector2(300, 200)));
        Near(new Vector2(300, 200), drag.transform.position);
    }

    [Fact]
    public void DragMgrSceneDropsMatchWithinTheAdsorbDistance()
    {
        // dragType is private, so it is set through reflection.
        FieldInfo type = typeof(RenvaDexDragMgr).GetField("dragType", BindingFlags.NonPublic | BindingFlags.Instance);
        var target = new GameObject("Target").transform;
        target.position = new Vector3(1000, 500, 0);
        RenvaDexDragMgr icon = null, model = null;
        EngineLoop.Build(() =>
        {
            icon = DragMgr(Rect("Icon", new Vector2(200, 200)), target);
            type.SetValue(icon, RenvaDexDragMgr.DragType.UIToSceneDrag);
            model = DragMgr(new GameObject("Model").transform, target);
            model.transform.position = new Vector3(900, 500, 0);
            type.SetValue(model, RenvaDexDragMgr.DragType.SceneDrag);
            model.IsDragToEnd = true;
        });
        EngineLoop.Step(0.02f);

        // A drop 20 px from the target does not match and restores; a drop at (994,505), about 7.8
        // px away, snaps onto it.
        Drag(icon, new Vector2(200, 200), new Vector2(980, 500));
        Near(new Vector2(200, 200), icon.transform.position);
        Drag(icon, new Vector2(200, 200), new Vector2(994, 505));
        Near(new Vector2(1000, 500), icon.transform.position);

        log.Clear();
        model.OnBeginDrag(Pointer(new Vector2(900, 500)));
        model.OnDrag(Pointer(new Vector2(950, 500)));
        // The model is moved to 5 px from the target before the last drag events, so ending the
        // drag snaps it onto the target; the log holds one miss during the drag, then end and
        // shut.
        model.transform.position = new Vector3(995, 500, 0);
        model.OnDrag(Pointer(new Vector2(995, 500)));
        model.OnEndDrag(Pointer(new Vector2(995, 500)));
        Near(new Vector2(1000, 500), model.transform.position);
        Assert.Equal(new[] { "open", "miss", "end", "shut" }, log);
    }
}
