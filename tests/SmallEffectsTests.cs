/*
 * Drives small visual components through the engine loop and checks the transforms, colours and
 * material values they produce. Each test sets up its components inside an EngineLoop.Build
 * callback, then advances time with Step for single frames or Run for longer spans. The cases
 * cover a fading or pulsing FlashingModule, several transform effects, a scrolling UV rect, a
 * magnifier material, an oblique camera, UI placed over a world target on each canvas mode, and a
 * view that grows lines one by one before showing a pop-up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallEffectsTests : EngineTest
{
    /// <summary>
    /// Builds a UI object with a RectTransform under parent, keeping its local values, then sets
    /// its world position to the given point and adds T.
    /// </summary>
    private static T Ui<T>(string name, Transform parent, Vector2 screen) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.transform.position = screen;
        return go.AddComponent<T>();
    }

    [Fact]
    public void FlashingFadesForItsTimeOnEachEnableOrScalesForEver()
    {
        Transform canvas = new GameObject("Canvas", typeof(Canvas)).transform;
        FlashingModule fade = null, scale = null;
        EngineLoop.Build(() =>
        {
            fade = Ui<Image>("Fade", canvas, Vector2.zero).gameObject.AddComponent<FlashingModule>();
            fade.Reset(); // the editor's defaults, as when the component was added
            fade.FlashingTime = 1;
            fade.FlashingAllTime = 0.1f;
            scale = Ui<RectTransform>("Scale", canvas, Vector2.zero).gameObject.AddComponent<FlashingModule>();
            scale.Reset();
            scale.flashingModuleType = FlashingModule.FlashingModuleType.Scale;
        });
        Image image = fade.GetComponent<Image>();
        // After one second the fade has stopped partway: alpha is between 0.2 and 0.5 and is
        // unchanged another half second later.
        EngineLoop.Run(1f);
        float alpha = image.color.a;
        Assert.InRange(alpha, 0.2f, 0.5f);
        EngineLoop.Run(0.5f);
        Assert.Equal(alpha, image.color.a);

        // Turning the object off and on starts the fade again, so one more second leaves alpha at
        // least 0.3 above the value it had stopped at.
        fade.gameObject.SetActive(false);
        fade.gameObject.SetActive(true);
        EngineLoop.Run(1f);
        Assert.InRange(image.color.a, alpha + 0.3f, 1f);

        // Samples 180 frames at 60 a second (three seconds). The scale swings between 0.8 and 1.2
        // and still differs between frames 170 and 179, so the scale mode keeps running.
        var scales = Enumerable.Range(0, 180).Select(_ => { EngineLoop.Step(1f / 60); return scale.transform.localScale.x; }).ToArray();
        Assert.Equal(0.8f, scales.Min(), 3);
        Assert.Equal(1.2f, scales.Max(), 3);
        Assert.NotEqual(scales[170], scales[179]);
    }

    [Fact]
    public void TransformEffectsMoveTheirObjectWhileEnabled()
    {
        FloatingItem floating = null;
        AutoRotate spin = null;
        LerpToTranform follower = null;
        TransformSync copy = null;
        ResPos home = null;
        ScrollItem scroll = null;
        Transform target = new GameObject("Target").transform;
        // Scale 2 is read both by TransformSync's scale copy and by the ScrollItem check further
        // down.
        target.localScale = Vector3.one * 2;
        EngineLoop.Build(() =>
        {
            floating = new GameObject("Floating").AddComponent<FloatingItem>();
            floating.transform.localPosition = new Vector3(5, 5, 0);
            // The floating object must stay within this offset of its start (5, 5, 0): 10 in x and
            // 4 in y. Its scale stays between scaleRangeMin 0.5 and 1.
            floating.offset = new Vector3(10, 4, 0);
            floating.floatingFrequency = Vector3.one;
            floating.scaleRangeMin = Vector3.one * 0.5f;
            floating.playAwake = true;
            spin = new GameObject("Spin").AddComponent<AutoRotate>();
            spin.y = 90;
            follower = new GameObject("Follower").AddComponent<LerpToTranform>();
            follower.target = target;
            follower.spped = 5;
            copy = new GameObject("Copy").AddComponent<TransformSync>();
            copy.target = target;
            copy.syncPosition = copy.syncScale = true;
            home = new GameObject("Home").AddComponent<ResPos>();
            home.transform.position = new Vector3(1, 2, 3);
            scroll = new GameObject("Scroll", typeof(RectTransform)).AddComponent<ScrollItem>();
            scroll.target = target;
            scroll.transform.localPosition = new Vector3(0, 50, 0);
        });
        // One frame passes before the target turns and Home moves.
        EngineLoop.Step(1f / 60);
        target.position = new Vector3(10, 0, 0);
        target.rotation = Quaternion.Euler(0, 90, 0);
        // Home is moved after setup; turning it off at the end must put it back at (1, 2, 3).
        home.transform.position = new Vector3(9, 9, 9);
        // Runs 59 more frames and records the floating position after each one.
        var moved = Enumerable.Range(0, 59).Select(_ => { EngineLoop.Step(1f / 60); return floating.transform.localPosition; }).ToArray();

        Assert.All(moved, p => Assert.True(Mathf.Abs(p.x - 5) <= 10.001f && Mathf.Abs(p.y - 5) <= 4.001f));
        // More than 50 distinct positions out of 59 shows it moves on nearly every frame.
        Assert.True(moved.Distinct().Count() > 50);
        Assert.InRange(floating.transform.localScale.x, 0.5f, 1f);
        floating.Stop();
        EngineLoop.Step(1f / 60);
        // After Stop, one more frame leaves it at the last sampled position; ResetState then
        // returns it to its start.
        Assert.Equal(moved[58], floating.transform.localPosition);
        floating.ResetState();
        Assert.Equal(new Vector3(5, 5, 0), floating.transform.localPosition);

        // Frames so far are 1 + 59 + 1 = 61 at 1/60 s each. At y = 90 degrees a second, the spin
        // reads 90 × 61 / 60 = 91.5 degrees.
        Assert.Equal(90f * 61 / 60, spin.transform.eulerAngles.y, 1);
        Visitor.Near(target.position, follower.transform.position, 0.1f);
        // The follower has also turned toward the target's 90-degree yaw.
        Assert.InRange(follower.transform.eulerAngles.y, 89f, 90f);
        Assert.Equal(target.position, copy.transform.position);
        Assert.Equal(target.localScale, copy.transform.localScale);
        // Only position and scale are synced, so the target's turn leaves the copy's rotation at
        // identity.
        Assert.Equal(Quaternion.identity, copy.transform.rotation);
        home.gameObject.SetActive(false);
        Assert.Equal(new Vector3(1, 2, 3), home.transform.position);

        // While the target's scale is 2, the y of 50 is kept. Scale 1 sets y to 0 on the next
        // frame, but a later move to 30 stays, so the reset is not applied on every frame.
        Assert.Equal(50f, scroll.transform.localPosition.y);
        target.localScale = Vector3.one;
        EngineLoop.Step(1f / 60);
        Assert.Equal(0f, scroll.transform.localPosition.y);
        scroll.transform.localPosition = new Vector3(0, 30, 0);
        EngineLoop.Step(1f / 60);
        Assert.Equal(30f, scroll.transform.localPosition.y);
    }

    [Fact]
    public void UvRollMagnifierAndObliqueProjectionDriveTheirRenderState()
    {
        // Registered before the build so that a shader of this name exists when the magnifiers are
        // made.
        Shader.Register("JShader/Magnifier");
        Transform canvas = new GameObject("Canvas", typeof(Canvas)).transform;
        Canvas scaled = new GameObject("Scaled", typeof(Canvas)).GetComponent<Canvas>();
        // A canvas with scaleFactor 2 checks that the magnifier's screen position is the same
        // whatever the canvas scale.
        scaled.scaleFactor = 2;
        UVRoll roll = null;
        Magnifier lens = null, big = null;
        ObliqueProjection oblique = null;
        EngineLoop.Build(() =>
        {
            roll = Ui<UVRoll>("Roll", canvas, Vector2.zero);
            roll.speed = new Vector2(0.5f, 0.2f);
            lens = Ui<Magnifier>("Lens", canvas, new Vector2(1440, 270));
            big = Ui<Magnifier>("Big", scaled.transform, new Vector2(1440, 270));
            lens.radius = 0.2f;
            lens.magnification = 2;
            oblique = new GameObject("Camera").AddComponent<ObliqueProjection>();
            oblique.transform.position = new Vector3(0, 0, -10);
        });
        EngineLoop.Run(0.5f);
        Rect uv = roll.GetComponent<RawImage>().uvRect;
        // Half a second at speed (0.5, 0.2) moves the uv rect by (0.25, 0.1) and leaves its width
        // at 1.
        Visitor.Near(new Vector3(0.25f, 0.1f, 1), new Vector3(uv.x, uv.y, uv.width), 0.001f);
        EngineLoop.Run(1.6f);
        // At 2.1 s, x would reach 0.5 × 2.1 = 1.05; the range 0 to 0.1 shows it wraps back, to
        // about 0.05.
        Assert.InRange(roll.GetComponent<RawImage>().uvRect.x, 0f, 0.1f);

        Material material = lens.GetComponent<RawImage>().material;
        Vector4 at = material.GetVector("_ScreenPosition");
        // Screen point (1440, 270) gives x = 1440 / 1920 = 0.75, and the asserted y of 0.75 equals
        // 1 − 270 / 1080.
        Visitor.Near(new Vector3(0.75f, 0.75f), new Vector3(at.x, at.y), 0.001f);
        Assert.Equal(0.2f, material.GetFloat("_CircleRadius"));
        Assert.Equal(2f, material.GetFloat("_Magnification"));
        at = big.GetComponent<RawImage>().material.GetVector("_ScreenPosition");
        Visitor.Near(new Vector3(0.75f, 0.75f), new Vector3(at.x, at.y), 0.001f);

        Camera eye = new GameObject("Eye", typeof(Camera)).GetComponent<Camera>();
        Vector3 onLens = eye.ScreenToWorldPoint(new Vector3(1440, 270, 10));
        // A world point that the eye camera sees at the lens's screen point maps back to the
        // lens's local origin.
        Visitor.Near(Vector3.zero, lens.WorldPositionToLocalPointInRectangle(null, (RectTransform)lens.transform, onLens, eye), 0.01f);

        Camera camera = oblique.GetComponent<Camera>();
        Assert.True(camera.orthographic);
        Vector3 origin = camera.WorldToScreenPoint(Vector3.zero);
        // The oblique projection moves the world origin up and to the right of the centre. Once it
        // is disabled, the origin returns to (960, 540) at depth 10 from z = −10.
        Assert.True(origin.x > 1000 && origin.y > 580, origin.ToString());
        oblique.enabled = false;
        Visitor.Near(new Vector3(960, 540, 10), camera.WorldToScreenPoint(Vector3.zero));
    }

    [Fact]
    public void CoordinateMatchingPutsTheUiOverItsTargetOnEachKindOfCanvas()
    {
        Camera cam = new GameObject("Main", typeof(Camera)).GetComponent<Camera>();
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(2, 1, 0);
        Vector2 screen = cam.WorldToScreenPoint(target.position);
        // One label per render mode; each must appear at the target's screen point.
        var modes = new[] { RenderMode.ScreenSpaceOverlay, RenderMode.ScreenSpaceCamera, RenderMode.WorldSpace };
        var labels = modes.Select(mode =>
        {
            Canvas canvas = new GameObject(mode.ToString(), typeof(Canvas)).GetComponent<Canvas>();
            canvas.renderMode = mode;
            // Only the camera canvas gets a camera. The world canvas sits at z = 5 with scale
            // 0.01, so its plane is off the target's.
            canvas.worldCamera = mode == RenderMode.ScreenSpaceCamera ? cam : null;
            if (mode == RenderMode.WorldSpace)
            {
                canvas.transform.position = new Vector3(0, 0, 5);
                canvas.transform.localScale = Vector3.one * 0.01f;
            }
            var label = Ui<CoordinateMatchingMgr>("Label", canvas.transform, Vector2.zero);
            label.target = target;
            label.canvas = canvas;
            return label;
        }).ToArray();
        EngineLoop.Step(0.02f);

        // On the overlay canvas, the label's world position is the screen point itself.
        Visitor.Near(screen, labels[0].transform.position);
        foreach (CoordinateMatchingMgr label in labels.Skip(1))
        {
            Vector3 seen = cam.WorldToScreenPoint(label.transform.position);
            Visitor.Near(screen, new Vector3(seen.x, seen.y), 0.05f);
            // On the camera and world canvases, the label must also lie in the canvas plane, at z
            // = 0 in canvas space.
            Assert.Equal(0f, label.canvas.transform.InverseTransformPoint(label.transform.position).z, 3);
        }
    }

    [Fact]
    public void LinePopViewGrowsItsLinesOneByOneThenShowsThePopUp()
    {
        Transform canvas = new GameObject("Canvas", typeof(Canvas)).transform;
        LinePopView view = null;
        EngineLoop.Build(() =>
        {
            view = Ui<LinePopView>("View", canvas, new Vector2(960, 540));
            view.lines = new[] { Ui<Image>("Line0", view.transform, Vector2.zero), Ui<Image>("Line1", view.transform, Vector2.zero) };
            view.lines[0].rectTransform.sizeDelta = new Vector2(100, 10);
            view.lines[1].rectTransform.sizeDelta = new Vector2(300, 10);
            view.popView = Ui<RectTransform>("Pop", view.transform, Vector2.zero);
            // RecordLength is called once the full widths of 100 and 300 are set; growth then runs
            // from 0 up to these widths.
            view.RecordLength();
        });
        float[] Widths() => view.lines.Select(l => l.rectTransform.sizeDelta.x).ToArray();

        // At 0.15 s the first line is part grown and the second is still 0. At 0.4 s the first is
        // full, the second is growing and the pop-up is hidden. At 1.1 s both are full and the
        // pop-up shows.
        EngineLoop.Run(0.15f);
        Assert.InRange(Widths()[0], 1f, 99f);
        Assert.Equal(0f, Widths()[1]);
        EngineLoop.Run(0.25f);
        Assert.Equal(100f, Widths()[0]);
        Assert.InRange(Widths()[1], 1f, 299f);
        Assert.False(view.popView.gameObject.activeSelf);
        EngineLoop.Run(0.7f);
        Assert.Equal(new[] { 100f, 300f }, Widths());
        Assert.True(view.popView.gameObject.activeSelf);

        // Change(false) sets the widths to 0, keeps the height of 10 and hides the pop-up.
        // CheckShowState then restores the full widths and the pop-up without any frame passing.
        view.Change(false);
        Assert.Equal(new[] { 0f, 0f }, Widths());
        Assert.Equal(10f, view.lines[1].rectTransform.sizeDelta.y);
        Assert.False(view.popView.gameObject.activeSelf);
        view.CheckShowState();
        Assert.Equal(new[] { 100f, 300f }, Widths());
        Assert.True(view.popView.gameObject.activeSelf);
    }
}
