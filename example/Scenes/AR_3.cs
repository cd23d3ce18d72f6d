/*
 * Builds the flower clock scene. An image target holds the clock, with twelve buds on a circle and
 * twelve hidden blooms at its centre. A tracker is given the target, a flower node and the clock.
 * The UI controller gets the same camera, the bud and bloom parents, and three sprite arrays of
 * twelve each. The bud sprites are loaded once and shared between the bud renderers and the
 * controller.
 */
using System.Linq;
using easyar;
using RenvaDex.Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AR_3 flower clock: the flower clock's image target with twelve buds round a clock face and a
/// bloom for each at its centre, the tracker, and the UI (title, hint bar, labels, flower card,
/// info pages, end screen).
/// </summary>
public static class AR_3Scene
{
    /// <summary>
    /// This count sets the number of buds, blooms, labels, info pages and each sprite array. Twelve
    /// steps of 30 degrees close the circle exactly.
    /// </summary>
    private const int Flowers = 12;

    public static void Build()
    {
        Camera camera = SceneKit.MainCamera(new Vector3(0, 0, -10));
        ImageTrackerFrameFilter imageTracker = new GameObject("ImageTracker").AddComponent<ImageTrackerFrameFilter>();
        AR_3_ImageTarget target = new GameObject("ImageTarget").AddComponent<AR_3_ImageTarget>();
        target.Tracker = imageTracker;
        target.cam = camera.transform;
        AR_3_Target clock = SceneKit.Part<AR_3_Target>(target.transform, "FlowerClock", Vector3.zero);
        Transform buds = SceneKit.Node(clock.transform, "Flower", Vector3.zero);
        Transform blooms = SceneKit.Node(clock.transform, "FlowerCenter", Vector3.zero);
        Sprite[] budSprites = Enumerable.Range(0, Flowers).Select(i => SceneKit.Sprite("bud" + i)).ToArray();
        for (int i = 0; i < Flowers; i++)
        {
            // x uses sin and y uses cos on a radius of 3, so bud 0 sits at the top (0, 3) and bud
            // 3 at (3, 0). The buds run clockwise.
            float angle = i * 30 * Mathf.Deg2Rad;
            Transform bud = SceneKit.Node(buds, "Bud" + i, new Vector3(3 * Mathf.Sin(angle), 3 * Mathf.Cos(angle), 0));
            bud.gameObject.AddComponent<SpriteRenderer>().sprite = budSprites[i];
            bud.gameObject.AddComponent<BoxCollider>();
            Transform bloom = SceneKit.Node(blooms, "Bloom" + i, Vector3.zero);
            // Each bloom gets its own controller built from a one-second clip named Bloom, and
            // starts inactive.
            bloom.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip { name = "Bloom", length = 1f });
            bloom.gameObject.AddComponent<AnimatorEx>();
            bloom.gameObject.SetActive(false);
        }
        AR_3_Tracker tracker = new GameObject("Tracker").AddComponent<AR_3_Tracker>();
        tracker.ImageTracker = target;
        tracker.flower = SceneKit.Node(target.transform, "flower", Vector3.zero).gameObject;
        tracker.aR_3_Target = clock;

        RectTransform canvas = Host.Canvas("Canvas");
        CanvasScaler scaler = canvas.gameObject.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // The canvas scales against 1920 by 1080, weighting width and height equally at 0.5.
        scaler.referenceResolution = new Vector2(1920, 1080);
        scaler.matchWidthOrHeight = 0.5f;
        AR_3_UIContro ui = Host.Ui<AR_3_UIContro>(canvas, "UIContro");
        ui.ap1 = ui.gameObject.AddComponent<AudioPlayer>();
        ui.ap2 = ui.gameObject.AddComponent<AudioPlayer>();
        ui.currentCam = camera;
        ui.AR_buds = buds;
        ui._ARflowerCenter = blooms;
        ui.pop = Host.Ui<Image>(ui.transform, "Pop").transform;
        Transform panel = Host.Ui<RectTransform>(ui.pop, "Panel");
        Host.Ui<TextMeshProUGUI>(panel, "Title");
        Host.Ui<Button>(panel, "Close");
        ui.textArray = Host.Ui<RectTransform>(ui.transform, "Texts");
        ui.flower = Host.Ui<RectTransform>(ui.transform, "FlowerCard");
        Host.Ui<Image>(ui.flower, "Flower");
        Host.Ui<Button>(ui.flower, "Info");
        ui.flowerInfo = Host.Ui<RectTransform>(ui.transform, "FlowerInfo");
        for (int i = 0; i < Flowers; i++)
        {
            // Labels and info pages are created hidden, twelve of each, one per flower index.
            Host.Ui<TextMeshProUGUI>(ui.textArray, "Text" + i).gameObject.SetActive(false);
            Host.Ui<Image>(ui.flowerInfo, "Info" + i).gameObject.SetActive(false);
        }
        Host.Ui<Button>(ui.flowerInfo, "Close");
        ui.down = Host.Ui<RectTransform>(ui.transform, "Down");
        Host.Ui<TextMeshProUGUI>(ui.down, "Text");
        ui.buds = budSprites;
        ui.flowers = Enumerable.Range(0, Flowers).Select(i => SceneKit.Sprite("flower" + i)).ToArray();
        ui.setARFlowers = Enumerable.Range(0, Flowers).Select(i => SceneKit.Sprite("open" + i)).ToArray();
        SceneKit.End(canvas);
    }
}
