/*
 * Tests the insect-catching exhibit opened by App.Open(4), along with its SketchImage and
 * SketchController parts. Taps are projected from world positions through the main camera. The
 * assertions follow the catch page, the knowledge panel, the looping sounds, the sketch render
 * texture shared by panel and book, and the book, end and retry path. Insects and Sounds are
 * parallel arrays indexed by catch order. One test builds a SketchImage and SketchController pair
 * by hand to check drag rotation and eased reset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class AR_4Tests : EngineTest
{
    /// <summary>
    /// Object names under Animals, in the order they are caught.
    /// </summary>
    private static readonly string[] Insects = { "zhonghuahuang", "mifeng", "chan", "wenzi", "cangying", "hudie", "qingting" };
    /// <summary>
    /// At each insect's index, the names of all looped clips that should be playing after that
    /// catch, joined together. The empty entry means no looped clip is playing.
    /// </summary>
    private static readonly string[] Sounds = { "蚂蚱声音", "蜜蜂嗡嗡", "蝉的叫声", "蚊子嗡嗡", "苍蝇嗡嗡", "", "蜻蜓嘶嘶" };

    /// A tap on the screen where the camera sees the object.
    private static void Tap(Camera cam, GameObject target)
    {
        // Down for one 60 fps frame, then one more frame after release, so the release is handled
        // before the caller asserts.
        Input.mousePosition = cam.WorldToScreenPoint(target.transform.position);
        Input.SetMouseButton(0, true);
        EngineLoop.Step(1f / 60f);
        Input.SetMouseButton(0, false);
        EngineLoop.Step(1f / 60f);
    }

    private static AudioSource[] Loops()
    {
        // Scans the whole scene at call time, so sources started or stopped since the last call
        // are counted correctly.
        return Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.loop).ToArray();
    }

    [Fact]
    public void EachCaughtInsectShowsItsFactsAndAllSevenOpenTheBookWhoseExitEnds()
    {
        App.Open(4);
        var logic = Object.FindObjectOfType<Logic_AR_4>();
        Assert.True(logic.gameDesc.activeSelf);
        // While the description is open, six looped ambient sources play at volume 0.2.
        Assert.Equal(6, Loops().Length);
        Assert.All(Loops(), s => Assert.Equal(0.2f, s.volume));
        // Closing the description shows the tip and enables catching; the third test shows that
        // taps before this catch nothing.
        logic.gameDescExitBtn.onClick.Invoke();
        Assert.True(logic.tip.gameObject.activeSelf);

        SketchController sketch = Object.FindObjectOfType<SketchController>();
        for (int i = 0; i < Insects.Length; i++)
        {
            GameObject insect = GameObject.Find("Animals/" + Insects[i]);
            // A tap opens the catch page in the same frame. After 6 s the insect is hidden and the
            // knowledge panel is up.
            Tap(logic.mainCamera, insect);
            Assert.True(logic.catchPage.activeSelf);
            EngineLoop.Run(6f);
            Assert.False(insect.activeSelf);
            Assert.True(logic.knowledge.activeSelf);
            // During the panel, the ambient loops give way to this insect's own clip, or to none
            // for the entry with an empty name.
            Assert.Equal(Sounds[i], string.Concat(Loops().Select(s => s.clip.name)));
            // This insect's floating item is lit: the alpha of its on image is 1 to two decimals.
            Assert.Equal(1f, logic.floatingItems[i].transform.Find("on").GetComponent<Image>().color.a, 2);
            // The panel's RawImage shows the controller's texture, that same instance is the
            // sketch camera's target, and this insect's model is the only active sketch.
            Assert.Equal(sketch.Texture, logic.sketchImage.GetComponent<RawImage>().texture);
            Assert.Same(sketch.sketchCamera.targetTexture, sketch.Texture);
            Assert.Equal(new[] { Insects[i] }, sketch.sketches.Where(s => s.activeSelf).Select(s => s.name));
            // The eat button retitles the panel, and closing it with a 1 s wait readies the next
            // catch.
            logic.eatBtn.onClick.Invoke();
            Assert.StartsWith("取食方式", logic.knowledgeTitle.text);
            logic.knowledgeClose.onClick.Invoke();
            EngineLoop.Run(1f);
        }
        // After the seventh close the six ambient loops are back. The book opens between 3.9 and
        // 4.3 s later and its sound plays.
        Assert.Equal(6, Loops().Length);
        EngineLoop.Run(3.9f);
        Assert.False(logic.bookPage.activeSelf);
        EngineLoop.Run(0.4f);
        Assert.True(logic.bookPage.activeSelf);
        Assert.Contains("宝书音效", Visitor.Playing());

        // Book button 3 activates sketches[3] and the book's sketch image, which shows the same
        // texture. A 60-pixel horizontal drag then turns that model by more than a degree.
        logic.bookBtns[3].onClick.Invoke();
        EngineLoop.Step(0.02f);
        GameObject wenzi = sketch.sketches[3];
        Assert.True(wenzi.activeSelf && logic.bookSketchImage.gameObject.activeSelf);
        Assert.Equal(sketch.Texture, logic.bookSketchImage.GetComponent<RawImage>().texture);
        logic.bookSketchImage.OnBeginDrag(new PointerEventData { position = new Vector2(500, 500) });
        logic.bookSketchImage.OnDrag(new PointerEventData { position = new Vector2(560, 500) });
        EngineLoop.Step(0.02f);
        Assert.True(Quaternion.Angle(Quaternion.identity, wenzi.transform.rotation) > 1f);

        // Exiting the book shows the end screen and hides both the book and the title pad.
        logic.bookExit.onClick.Invoke();
        Assert.True(logic.gameEnd.activeSelf);
        Assert.False(logic.bookPage.activeSelf);
        Assert.False(Object.FindObjectOfType<MainPad>().TitlePad.activeSelf);

        // After retry and a 3 s reload, the SketchController found afresh holds the very same
        // RenderTexture instance.
        RenderTexture used = sketch.Texture;
        logic.retry.onClick.Invoke();
        EngineLoop.Run(3f);
        Assert.Same(used, Object.FindObjectOfType<SketchController>().Texture);
    }

    [Fact]
    public void SketchImageTurnsItsModelAboutItsOwnAxesAndEasesBackFromWhereItIs()
    {
        Transform canvas = new GameObject("Canvas", typeof(Canvas)).transform;
        SketchController group = null;
        SketchImage image = null;
        // Setup runs inside EngineLoop.Build. sketchGroup and sketchKey are given the group's
        // groupName and the model's name, and the first step lets the image pick them up.
        EngineLoop.Build(() =>
        {
            group = new GameObject("Group").AddComponent<SketchController>();
            group.groupName = "g";
            group.sketchCamera = new GameObject("Camera").AddComponent<Camera>();
            group.sketches = new[] { new GameObject("m") };
            group.sketches[0].transform.SetParent(group.transform, false);
            // Rolling the group 90 degrees about z makes the world and local axes differ, so the
            // rotate space in use can be told apart.
            group.transform.rotation = Quaternion.Euler(0, 0, 90);
            image = new GameObject("Image", typeof(RectTransform), typeof(RawImage)).AddComponent<SketchImage>();
            image.transform.SetParent(canvas, false);
            image.transform.position = new Vector3(300, 200, 0);
            image.sketchGroup = "g";
            image.sketchKey = "m";
            image.supportRotate = image.AutoRotate = true;
            image.rotateSpace = Space.Self;
        });
        EngineLoop.Step(0.02f);
        Transform model = group.sketches[0].transform;
        var begun = new List<Vector2>();
        // Every OnBeginDrag position is recorded, including one made while rotation is off.
        image.onDragBegin.AddListener(begun.Add);

        image.OnBeginDrag(new PointerEventData { position = new Vector2(500, 500) });
        image.OnDrag(new PointerEventData { position = new Vector2(560, 500) });
        EngineLoop.Run(0.1f);
        image.OnEndDrag(new PointerEventData { position = new Vector2(560, 500) });
        // After a 60-pixel drag and 0.1 s, the model has turned more than 5 degrees locally, yet
        // its local up is unchanged, so it turned about its own y axis.
        Assert.True(Quaternion.Angle(Quaternion.identity, model.localRotation) > 5f);
        Visitor.Near(Vector3.up, model.localRotation * Vector3.up);

        EngineLoop.Run(1.5f);
        Quaternion from = model.rotation;
        // LerpReset eases from wherever the model is toward the group's rotation. One 0.02 s step
        // covers at least 0.5 degrees and at most 15 percent of the gap, and 0.3 s later the model
        // matches the group to two decimals.
        image.LerpReset();
        EngineLoop.Step(0.02f);
        Assert.InRange(Quaternion.Angle(from, model.rotation), 0.5f, 0.15f * Quaternion.Angle(from, group.transform.rotation));
        EngineLoop.Run(0.3f);
        Assert.Equal(0f, Quaternion.Angle(group.transform.rotation, model.rotation), 2);

        // With supportRotate off, OnBeginDrag still raises onDragBegin, so both begin positions
        // are in the list.
        image.supportRotate = false;
        image.OnBeginDrag(new PointerEventData { position = new Vector2(700, 300) });
        Assert.Equal(new[] { new Vector2(500, 500), new Vector2(700, 300) }, begun);
        // The point the sketch camera places at screen (300, 200), 10 units deep, maps to the
        // rect's local origin. The image sits at (300, 200), and the first argument is null.
        Vector3 onImage = group.sketchCamera.ScreenToWorldPoint(new Vector3(300, 200, 10));
        Visitor.Near(Vector3.zero, image.WorldPositionToLocalPointInRectangle(null, (RectTransform)image.transform, onImage, group.sketchCamera));
    }

    [Fact]
    public void TapsCatchNothingBeforeTheStartOrWhileAPanelIsOpen()
    {
        App.Open(4);
        var logic = Object.FindObjectOfType<Logic_AR_4>();
        GameObject bee = GameObject.Find("Animals/mifeng"), fly = GameObject.Find("Animals/cangying");
        // Before the description is closed, a tap on the bee opens no catch page.
        Tap(logic.mainCamera, bee);
        Assert.False(logic.catchPage.activeSelf);

        logic.gameDescExitBtn.onClick.Invoke();
        Tap(logic.mainCamera, bee);
        EngineLoop.Run(6f);
        Assert.True(logic.knowledge.activeSelf);
        // While the bee's panel is open, a tap on the fly opens no catch page, the fly stays under
        // Animals, and the panel still names the bee.
        Tap(logic.mainCamera, fly);
        EngineLoop.Run(1f);
        Assert.False(logic.catchPage.activeSelf);
        Assert.Same(GameObject.Find("Animals").transform, fly.transform.parent);
        Assert.Equal("蜜蜂", logic.knowledgeName.text);
    }

    [Fact]
    public void TheNetFliesStraightAtTheTappedInsect()
    {
        App.Open(4);
        var logic = Object.FindObjectOfType<Logic_AR_4>();
        logic.gameDescExitBtn.onClick.Invoke();
        GameObject insect = GameObject.Find("Animals/zhonghuahuang");
        Input.mousePosition = logic.mainCamera.WorldToScreenPoint(insect.transform.position);
        Input.SetMouseButton(0, true);
        EngineLoop.Step(1f / 60f);
        Input.SetMouseButton(0, false);
        // The press step has run, so the net's start is read before its flight. Half a second
        // later, the direction from start to the net matches the direction to the insect, checked
        // with a 0.001 tolerance argument.
        Vector3 start = logic.wangzi.transform.position;
        EngineLoop.Run(0.5f);
        Vector3 now = logic.wangzi.transform.position;
        Visitor.Near((insect.transform.position - start).normalized, (now - start).normalized, 0.001f);
        // About 1.25 s after the tap the insect has been reparented under the net.
        EngineLoop.Run(0.75f);
        Assert.Same(logic.wangzi.transform, insect.transform.parent);
    }
}
