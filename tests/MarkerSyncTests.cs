/*
 * Tests ObjectMarker, a registry of world objects keyed by group and index, and
 * ObjectMarkerUISync, a UI element bound to one marker through the same keys. Each sync places
 * itself over its marker's screen point through the shared camera. With reverse set, it instead
 * moves the marker to follow the UI, and it turns the marker when dragged. The constructor
 * provides a camera ten units back on z and a canvas used as each sync's rect reference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class MarkerSyncTests : EngineTest
{
    private readonly Camera cam;
    private readonly RectTransform canvas;

    public MarkerSyncTests()
    {
        cam = new GameObject("Camera", typeof(Camera)).GetComponent<Camera>();
        // Ten units back, so points on z = 0 lie in front of the camera.
        cam.transform.position = new Vector3(0, 0, -10);
        canvas = (RectTransform)new GameObject("Canvas", typeof(Canvas)).transform;
    }

    /// <summary>
    /// Markers are looked up by group and index; the name only helps when reading failures.
    /// </summary>
    private static ObjectMarker Marker(int group, int index, Vector3 position)
    {
        var marker = new GameObject("Marker" + group + index).AddComponent<ObjectMarker>();
        marker.group = group;
        marker.index = index;
        marker.transform.position = position;
        return marker;
    }

    /// <summary>
    /// Binds a new label to the marker at group and index, using the shared camera and canvas.
    /// </summary>
    private ObjectMarkerUISync Sync(int group, int index)
    {
        var ui = new GameObject("Label", typeof(RectTransform));
        ui.transform.SetParent(canvas, false);
        var sync = ui.AddComponent<ObjectMarkerUISync>();
        sync.group = group;
        sync.index = index;
        sync.worldCamera = cam;
        sync.rectTransform = canvas;
        return sync;
    }

    /// <summary>
    /// Screen point of the marker's Position(), which includes its offset, for comparing with the
    /// label.
    /// </summary>
    private Vector2 OnScreen(ObjectMarker marker)
    {
        return cam.WorldToScreenPoint(marker.Position());
    }

    private static void Near(Vector2 expected, Vector2 actual)
    {
        // A tolerance of 0.05 pixels absorbs float error from projecting back and forth.
        Assert.True(Vector2.Distance(expected, actual) < 0.05f, $"expected {expected}, was {actual}");
    }

    [Fact]
    public void UiFollowsItsMarkerOrWithReverseMovesIt()
    {
        ObjectMarker marker = null, other = null;
        SceneManager.AddScene("Lab", () =>
        {
            marker = Marker(2, 1, new Vector3(2, 0, 0));
            // An offset of one unit up makes the label follow (2, 1, 0) rather than the marker's
            // own position.
            marker.offset = Vector3.up;
            other = Marker(2, 0, Vector3.zero);
        });
        SceneManager.LoadSceneAsync("Lab", LoadSceneMode.Additive);
        ObjectMarker kept = null;
        // Built outside the "Lab" scene, so unloading Lab must not drop it from the registry.
        EngineLoop.Build(() => kept = Marker(3, 0, Vector3.zero));
        ObjectMarkerUISync sync = Sync(2, 1);
        EngineLoop.Run(0.1f);
        Assert.Same(other, ObjectMarker.GetMark(2, 0));
        // The expected point is the marker position plus its offset, projected through the camera.
        Near(cam.WorldToScreenPoint(new Vector3(2, 1, 0)), sync.transform.position);

        marker.transform.position = new Vector3(-3, -1, 2);
        EngineLoop.Step(0.02f);
        Near(OnScreen(marker), sync.transform.position);

        // With reverse set the label leads. Moving it to (300, 700) must place the marker at a
        // world point that projects back onto those screen coordinates.
        sync.reverse = true;
        sync.transform.position = new Vector3(300, 700, 0);
        EngineLoop.Step(0.02f);
        Near(new Vector2(300, 700), OnScreen(marker));

        // Destroying one marker removes only its own key; its neighbour in group 2 stays
        // registered.
        Object.Destroy(other.gameObject);
        EngineLoop.Step(0.02f);
        Assert.Null(ObjectMarker.GetMark(2, 0));
        Assert.Same(marker, ObjectMarker.GetMark(2, 1));
        // Unloading the scene that held the markers empties group 2, while group 3's marker from
        // the other scene remains.
        SceneManager.UnloadSceneAsync("Lab");
        EngineLoop.Step(0.02f);
        Assert.Empty(ObjectMarker.GetMarks(2));
        Assert.Same(kept, ObjectMarker.GetMark(3, 0));
    }

    [Fact]
    public void DraggingTheUiTurnsTheObjectWhichEasesBackOnReset()
    {
        ObjectMarker marker = null;
        ObjectMarkerUISync sync = null;
        var log = new List<string>();
        int turns = 0;
        EngineLoop.Build(() =>
        {
            marker = Marker(0, 0, Vector3.zero);
            sync = Sync(0, 0);
            // Turns on rotation by drag, easing back after the drag, and automatic rotation.
            sync.supportRotate = sync.forceRotateRecovery = sync.AutoRotate = true;
            sync.onDragBegin.AddListener(p => log.Add("begin " + p));
            sync.onDrag.AddListener(p => log.Add("drag " + p));
            sync.onDragEnd.AddListener(p => log.Add("end " + p));
            sync.onRotate.AddListener(r => turns++);
        });
        EngineLoop.Step(0.02f);

        sync.OnBeginDrag(new PointerEventData { position = new Vector2(100, 100) });
        // A 20 pixel horizontal drag; the summed rotation is expected to be 10 degrees about y,
        // half a degree per pixel.
        sync.OnDrag(new PointerEventData { position = new Vector2(120, 100) });
        EngineLoop.Run(0.2f);
        float turned = marker.transform.eulerAngles.y;
        // Euler angles wrap into 0..360, so this range holds a turn in the negative direction.
        Assert.InRange(turned, 180f, 355f);
        Assert.Equal(10f, sync.GetSumRotate().y);
        sync.OnEndDrag(new PointerEventData { position = new Vector2(120, 100) });
        // Each drag event hands its pointer position to its listener, printed in Vector2's
        // two-decimal format.
        Assert.Equal(new[] { "begin (100.00, 100.00)", "drag (120.00, 100.00)", "end (120.00, 100.00)" }, log);
        // The onRotate count is pinned here, so changing how often it fires during a drag breaks
        // this check.
        Assert.Equal(12, turns);

        // After release the object eases back. The two runs check it is still partly turned at
        // first and then within a few degrees of its start.
        EngineLoop.Run(0.1f);
        Assert.InRange(Quaternion.Angle(Quaternion.identity, marker.transform.rotation), 1f, 360f - turned - 1f);
        EngineLoop.Run(0.15f);
        Assert.InRange(marker.transform.eulerAngles.y, 1f, 10f);

        float spun = Quaternion.Angle(Quaternion.identity, marker.transform.rotation);
        // LerpReset eases rather than snaps: after one step the angle has dropped by at most a
        // fifth, and after 0.3 s more it is zero to two decimals.
        sync.LerpReset();
        EngineLoop.Step(0.02f);
        Assert.InRange(Quaternion.Angle(Quaternion.identity, marker.transform.rotation), spun * 0.8f, spun);
        EngineLoop.Run(0.3f);
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, marker.transform.rotation), 2);
        // ResetRotate also clears the summed drag rotation.
        sync.ResetRotate();
        Assert.Equal(Vector3.zero, sync.GetSumRotate());
    }

    [Fact]
    public void InSelfSpaceAChildObjectTurnsAboutItsOwnAxes()
    {
        ObjectMarker marker = null;
        ObjectMarkerUISync sync = null;
        EngineLoop.Build(() =>
        {
            marker = Marker(0, 0, Vector3.zero);
            marker.transform.SetParent(new GameObject("Parent").transform, false);
            // The parent is rolled 90 degrees about z, so the marker's world and local axes
            // differ.
            marker.transform.parent.rotation = Quaternion.Euler(0, 0, 90);
            sync = Sync(0, 0);
            sync.supportRotate = true;
            // In Self space the turn uses the marker's own axes: its local up axis stays put while
            // its local rotation grows past 5 degrees.
            sync.rotateSpace = Space.Self;
        });
        EngineLoop.Step(0.02f);

        sync.OnBeginDrag(new PointerEventData { position = new Vector2(100, 100) });
        sync.OnDrag(new PointerEventData { position = new Vector2(120, 100) });
        EngineLoop.Run(0.1f);
        Assert.True(Quaternion.Angle(Quaternion.identity, marker.transform.localRotation) > 5f);
        Visitor.Near(Vector3.up, marker.transform.localRotation * Vector3.up);
    }
}
