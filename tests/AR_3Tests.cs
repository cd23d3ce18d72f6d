/*
 * Runs the flower-clock exhibit opened by App.Open(3) under the stepped engine. Tracking is faked
 * with SetTracked, and buds are tapped by projecting their world position to the screen. The
 * fields ui and target are filled by OpenAndFind or at the top of a test, and Hint and Tap read
 * them. Time moves only through EngineLoop.Step and Run, so each assertion depends on the waits
 * before it.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZENRARO;

public class AR_3Tests : EngineTest
{
    /// <summary>
    /// Set by OpenAndFind or at the start of a test; Hint and Tap dereference it, so they cannot
    /// run before it is assigned.
    /// </summary>
    private AR_3_UIContro ui;
    private AR_3_ImageTarget target;

    /// Opens the exhibit, closes its title and shows the camera the flower clock.
    private void OpenAndFind()
    {
        App.Open(3);
        ui = AR_3_UIContro.Instance;
        target = (AR_3_ImageTarget)AR_3_Tracker.Instance.ImageTracker;
        // The title panel is child 0 of pop and its close button is that panel's child 1. Invoking
        // onClick directly skips pointer routing, and the half-second run lets the close tween
        // finish before tracking begins.
        ui.pop.GetChild(0).GetChild(1).GetComponent<Button>().onClick.Invoke();
        EngineLoop.Run(0.5f);
        // Tracking is switched on only after the title is gone, because the first test shows that
        // tracking while the title is up leaves the buds hidden.
        target.SetTracked(true);
        EngineLoop.Step(0.02f);
    }

    /// <summary>
    /// Label under ui.down whose text differs between the untracked and tracked states, which the
    /// tests use to tell them apart.
    /// </summary>
    private string Hint => ui.down.GetChild(0).GetComponent<TextMeshProUGUI>().text;

    /// A finger on the bud for one frame.
    private void Tap(int bud)
    {
        // Projects the bud through the exhibit's current camera so the press lands on it. The
        // button is down for exactly one 0.02 s step and is released with no further step, so the
        // release is seen in the caller's next step.
        Input.mousePosition = ui.currentCam.WorldToScreenPoint(ui.AR_buds.GetChild(bud).position);
        Input.SetMouseButton(0, true);
        EngineLoop.Step(0.02f);
        Input.SetMouseButton(0, false);
    }

    [Fact]
    public void TwelveBloomedBudsOpenTheEndScreen()
    {
        App.Open(3);
        Assert.Equal("AR_3", SceneManager.GetActiveScene().name);
        ui = AR_3_UIContro.Instance;
        target = (AR_3_ImageTarget)AR_3_Tracker.Instance.ImageTracker;
        // dataPath comes from EngineTest; the target must point at this data file, and the file
        // must exist on disk.
        Assert.Equal(dataPath + "/RecognitionImage/3-FlowerClock/test1.etd", target.TargetDataFileSource.Path);
        Assert.True(target.Target != null && System.IO.File.Exists(target.TargetDataFileSource.Path));
        // Before the title is closed its panel is at full scale, and a tracked frame in that state
        // must not show the buds.
        Assert.Equal(Vector3.one, ui.pop.GetChild(0).localScale);
        target.SetTracked(true);
        EngineLoop.Step(0.02f);
        Assert.False(ui.AR_buds.gameObject.activeInHierarchy);
        // Dropping tracking here makes the later tracked frame a fresh transition rather than a
        // continuation.
        target.SetTracked(false);

        ui.pop.GetChild(0).GetChild(1).GetComponent<Button>().onClick.Invoke();
        EngineLoop.Run(0.5f);
        // Closed while untracked, the hint asks for scanning and the title panel has shrunk to
        // zero scale.
        Assert.Equal("请继续扫描花时钟展项！", Hint);
        Assert.Equal(Vector3.zero, ui.pop.GetChild(0).localScale);
        target.SetTracked(true);
        EngineLoop.Step(0.02f);
        Assert.Equal("用手点击花苞，看看会发生什么吧？", Hint);
        Assert.True(ui.AR_buds.gameObject.activeInHierarchy);

        // For each bud in child order: tap it and wait 0.4 s for the bloom, then 3.1 s more for
        // the flower card, giving about 3.5 s from tap to card. Closing the card shows the
        // matching info page. Closing that page through its last child swaps the bud to its
        // bloomed sprite and shows its label.
        for (int i = 0; i < ui.AR_buds.childCount; i++)
        {
            Tap(i);
            EngineLoop.Run(0.4f);
            Assert.True(ui._ARflowerCenter.GetChild(i).gameObject.activeSelf);
            Assert.True(ui._ARflowerCenter.GetChild(i).GetComponent<Animator>().GetBool("Bloom"));
            Assert.False(ui.AR_buds.GetChild(i).GetComponent<SpriteRenderer>().enabled);
            Assert.Contains("开花音效", Visitor.Playing());
            EngineLoop.Run(3.1f);
            Assert.Equal(ui.flowers[i], ui.flower.GetChild(0).GetComponent<Image>().sprite);
            Assert.Equal(Vector3.one, ui.flower.localScale);
            ui.flower.GetChild(1).GetComponent<Button>().onClick.Invoke();
            EngineLoop.Run(0.4f);
            Assert.True(ui.flowerInfo.GetChild(i).gameObject.activeSelf);
            Assert.Equal(Vector3.one, ui.flowerInfo.localScale);
            ui.flowerInfo.GetChild(ui.flowerInfo.childCount - 1).GetComponent<Button>().onClick.Invoke();
            EngineLoop.Step(0.02f);
            Assert.Equal(ui.setARFlowers[i], ui.AR_buds.GetChild(i).GetComponent<SpriteRenderer>().sprite);
            Assert.True(ui.textArray.GetChild(i).gameObject.activeSelf);
            // The end screen starts growing only when the last bud's info page is closed. With
            // childCount buds, only index childCount - 1 sees a nonzero scale, and every earlier
            // pass sees zero.
            Assert.Equal(i == ui.AR_buds.childCount - 1, Game_End.Instance.transform.localScale != Vector3.zero);
        }
        // Half a second later the end screen's tween has reached full scale.
        EngineLoop.Run(0.5f);
        Assert.Equal(Vector3.one, Game_End.Instance.transform.localScale);

        // Moving the target must move the labels within one step: label 5 sits at its bud's screen
        // point, 50 units to the left and at z 0.
        target.transform.position = new Vector3(1, 2, 0);
        EngineLoop.Step(0.02f);
        Vector3 bud = ui.currentCam.WorldToScreenPoint(ui.AR_buds.GetChild(5).position);
        Assert.Equal(new Vector3(bud.x - 50, bud.y, 0), ui.textArray.GetChild(5).position);
    }

    [Fact]
    public void OnAScreenUnlikeTheCanvasReferenceTheLabelsStillStandBesideTheirBuds()
    {
        // A 2560x1600 screen differs from the canvas reference, so the canvas parent's lossy scale
        // is not 1 to two decimals. The 50-unit offset then has to be multiplied by that scale.
        Screen.width = 2560;
        Screen.height = 1600;
        OpenAndFind();
        float scale = ui.transform.parent.lossyScale.x;
        Assert.NotEqual(1f, scale, 2);
        Vector3 bud = ui.currentCam.WorldToScreenPoint(ui.AR_buds.GetChild(5).position);
        Visitor.Near(new Vector3(bud.x - 50 * scale, bud.y, 0), ui.textArray.GetChild(5).position);
    }

    [Fact]
    public void LosingTheClockMidBloomPutsTheBudBackAndNoCardFollows()
    {
        OpenAndFind();
        // The bud's world position is kept so the test can check that the bud returns to where it
        // stood.
        Vector3 place = ui.AR_buds.GetChild(4).position;
        Tap(4);
        EngineLoop.Run(0.4f);
        // Tracking is lost 0.4 s into the bloom, and the following 3.5 s runs past the time when
        // the card would otherwise appear.
        target.SetTracked(false);
        EngineLoop.Run(3.5f);

        Assert.Equal("请继续扫描花时钟展项！", Hint);
        Assert.False(ui.flower.gameObject.activeSelf);
        Assert.False(ui._ARflowerCenter.GetChild(4).gameObject.activeSelf);
        SpriteRenderer bud = ui.AR_buds.GetChild(4).GetComponent<SpriteRenderer>();
        Assert.True(bud.enabled);
        // The bud is visible again with its unbloomed sprite from ui.buds, and no card has opened.
        Assert.Equal(ui.buds[4], bud.sprite);
        Assert.Equal(place, bud.transform.position);
        // After tracking returns, the same bud can be tapped and bloomed again.
        target.SetTracked(true);
        EngineLoop.Step(0.02f);
        Tap(4);
        EngineLoop.Run(0.4f);
        Assert.True(ui._ARflowerCenter.GetChild(4).gameObject.activeSelf);
    }

    [Fact]
    public void TheImageTargetHoldsTheCameraAtThePoseSavedEveryHundredthFrame()
    {
        OpenAndFind();
        Transform cam = target.cam;
        // Right after tracking starts, a pose set by hand survives the next step.
        cam.position = new Vector3(0, 1, -9);
        EngineLoop.Step(0.02f);
        Assert.Equal(new Vector3(0, 1, -9), cam.position);

        // Steps until the next frame number is a multiple of 100. For example, if frameCount
        // reaches 199 the loop stops, the position set next is in place during frame 200, and that
        // pose is saved.
        while ((Time.frameCount + 1) % 100 != 0)
        {
            EngineLoop.Step(0.02f);
        }
        cam.position = new Vector3(1, 0, -8);
        EngineLoop.Step(0.02f);
        // One frame later, both the moved position and the 30 degree turn are overwritten by the
        // saved pose; the assertion shows that the saved rotation is identity.
        cam.position = new Vector3(5, 5, 5);
        cam.rotation = Quaternion.Euler(0, 30, 0);
        EngineLoop.Step(0.02f);
        Assert.Equal(new Vector3(1, 0, -8), cam.position);
        Assert.True(cam.rotation == Quaternion.identity);
    }
}
