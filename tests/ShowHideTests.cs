/*
 * Tests ShowHide, which tweens one property of its object between a hide and a show value with a
 * DOTween ease, along with its find helper and ShowHideGroup. Listen records the five events in
 * heard, so tests can check which ones fire and in what order: begin first, then onComplete, then
 * the matching complete event. The covered types include image and canvas fades, position, scale,
 * rotation, size, fill, scroll position and plain activation. The tests also cover the default
 * state applied on start, enable and disable.
 */
using System.Collections.Generic;
using DG.Tweening;
using RenvaDex.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShowHideTests : EngineTest
{
    private readonly List<string> heard = new List<string>();

    /// <summary>
    /// Creates a named child under parent, for building nested lookups.
    /// </summary>
    private static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    private void Listen(ShowHide showHide)
    {
        showHide.onShowBegin.AddListener(() => heard.Add("show"));
        showHide.onShowComplete.AddListener(() => heard.Add("shown"));
        showHide.onHideBegion.AddListener(() => heard.Add("hide"));
        showHide.onHideComplete.AddListener(() => heard.Add("hidden"));
        showHide.onComplete.AddListener(() => heard.Add("done"));
    }

    [Fact]
    public void ShowFadesTheFoundPanelInAfterItsDelayWithItsEaseAndHideFadesItOut()
    {
        GameObject root = null;
        EngineLoop.Build(() =>
        {
            root = new GameObject("Canvas");
            // Nested two levels deep, so the find helper must search below direct children.
            GameObject pop = Child(Child(root, "Pops"), "Pop");
            pop.AddComponent<Image>();
            ShowHide showHide = pop.AddComponent<ShowHide>();
            showHide.showHideType = ShowHide.ShowHideType.ImageFade;
            showHide.showDelay = 0.2f;
            showHide.showDuration = 0.4f;
            showHide.ease = Ease.InQuad;
        });
        // Finds the ShowHide on a descendant named "Pop"; a name with no match returns null.
        ShowHide found = root.transform.RenvaDexShowHideFindChild("Pop");
        Image image = found.GetComponent<Image>();
        Assert.Null(root.transform.RenvaDexShowHideFindChild("Missing"));
        // Before the first step the image is already fully transparent, the hidden state of a
        // fade.
        Assert.Equal(0f, image.color.a);
        EngineLoop.Step(0.02f);
        Listen(found);

        found.Show();
        EngineLoop.Run(0.1f);
        // Nothing fires during the 0.2 s delay.
        Assert.Empty(heard);
        EngineLoop.Run(0.3f);
        // At 0.4 s, 0.2 s into the 0.4 s InQuad fade, alpha is 0.5 squared, which is 0.25; only
        // the show event has fired.
        Assert.Equal(0.25f, image.color.a, 2);
        Assert.Equal(new[] { "show" }, heard);
        EngineLoop.Run(0.25f);
        Assert.Equal(1f, image.color.a);
        // onComplete fires before onShowComplete.
        Assert.Equal(new[] { "show", "done", "shown" }, heard);
        Assert.True(found.currentState);

        // Hide finishes within 0.4 s, so the 0.2 s show delay does not hold it back.
        found.Hide();
        EngineLoop.Run(0.4f);
        Assert.Equal(0f, image.color.a);
        Assert.Equal(new[] { "show", "done", "shown", "hide", "done", "hidden" }, heard);
        Assert.False(found.currentState);
    }

    [Fact]
    public void ActiveTypeKeepsItsStateSoContinueAndInverseWork()
    {
        GameObject root = null;
        EngineLoop.Build(() =>
        {
            root = new GameObject("Canvas");
            // Default type and settings: the box starts inactive, the hidden state of the
            // activation type.
            Child(root, "Box").AddComponent<ShowHide>();
        });
        ShowHide box = root.transform.RenvaDexShowHideFindChild("Box");
        Assert.False(box.gameObject.activeSelf);

        box.Show();
        Assert.True(box.gameObject.activeSelf);
        Assert.True(box.currentState);
        // DoInverse flips the current state, and ShowContinue and HideContinue then set it again,
        // with currentState following each change.
        box.DoInverse();
        Assert.False(box.gameObject.activeSelf);
        box.ShowContinue();
        Assert.True(box.gameObject.activeSelf);
        box.HideContinue();
        Assert.False(box.gameObject.activeSelf);
        Assert.False(box.currentState);
    }

    [Fact]
    public void EachTypeReachesItsShowValue()
    {
        var all = new List<ShowHide>();
        GameObject root = null;
        // Makes a ShowHide of the given type on a new child, with any extra components it needs.
        // playOnAwake is off, so each one changes only on its Show call.
        ShowHide Make(ShowHide.ShowHideType type, Vector3 hide, Vector3 show, params System.Type[] parts)
        {
            GameObject go = Child(root, type.ToString());
            foreach (System.Type part in parts)
            {
                go.AddComponent(part);
            }
            ShowHide showHide = go.AddComponent<ShowHide>();
            showHide.showHideType = type;
            showHide.hidePosition = hide;
            showHide.showPosition = show;
            showHide.playOnAwake = false;
            all.Add(showHide);
            return showHide;
        }
        EngineLoop.Build(() =>
        {
            root = new GameObject("Canvas", typeof(RectTransform));
            Make(ShowHide.ShowHideType.Transform, Vector3.zero, new Vector3(1, 2, 3));
            Make(ShowHide.ShowHideType.RectTransform, Vector3.zero, new Vector3(10, 20, 0), typeof(RectTransform));
            Make(ShowHide.ShowHideType.Scale, Vector3.zero, new Vector3(2, 2, 2));
            Make(ShowHide.ShowHideType.RotationLocal, Vector3.zero, new Vector3(0, 90, 0));
            Make(ShowHide.ShowHideType.SizeDelta, Vector3.zero, new Vector3(300, 200, 0), typeof(RectTransform));
            // showFade sets the target fill amount, so ImageFill ends at 0.5 rather than full.
            Make(ShowHide.ShowHideType.ImageFill, Vector3.zero, Vector3.zero, typeof(Image)).showFade = 0.5f;
            Make(ShowHide.ShowHideType.RawImageFade, Vector3.zero, Vector3.zero, typeof(RawImage));
            Make(ShowHide.ShowHideType.CanvasRendererFade, Vector3.zero, Vector3.zero, typeof(CanvasRenderer)).setInverse = false;
            Make(ShowHide.ShowHideType.DragonBone, Vector3.zero, Vector3.zero);
            GameObject scroll = Child(root, "Scroll");
            scroll.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            RectTransform content = Child(scroll, "Content").AddComponent<RectTransform>();
            content.sizeDelta = new Vector2(500, 100);
            scroll.AddComponent<ScrollRect>().content = content;
            // The target is a scroll view whose content is wider than it. Show value 1 moves the
            // horizontal position to 1, the right end.
            Make(ShowHide.ShowHideType.ScrollRect, Vector3.zero, Vector3.one).target = scroll;
        });
        Listen(all[8]);
        // The renderer is made transparent after building, so its fade has to climb from alpha 0.
        all[7].GetComponent<CanvasRenderer>().SetColor(new Color(1, 1, 1, 0));

        all.ForEach(s => s.Show());
        // 0.35 s is enough for every type to reach its show value with the default timing.
        EngineLoop.Run(0.35f);

        Assert.Equal(new Vector3(1, 2, 3), all[0].transform.localPosition);
        Assert.Equal(new Vector3(10, 20, 0), ((RectTransform)all[1].transform).anchoredPosition3D);
        Assert.Equal(new Vector3(2, 2, 2), all[2].transform.localScale);
        Assert.Equal(90f, all[3].transform.localEulerAngles.y, 3);
        Assert.Equal(new Vector2(300, 200), ((RectTransform)all[4].transform).sizeDelta);
        Assert.Equal(0.5f, all[5].GetComponent<Image>().fillAmount);
        Assert.Equal(1f, all[6].GetComponent<RawImage>().color.a);
        Assert.Equal(1f, all[7].GetComponent<CanvasRenderer>().GetColor().a);
        // DragonBone still raises its events in the usual order even though nothing visible is
        // tweened.
        Assert.Equal(new[] { "show", "done", "shown" }, heard);
        Assert.Equal(1f, all[9].target.GetComponent<ScrollRect>().normalizedPosition.x, 3);
        Assert.True(all.TrueForAll(s => s.currentState));
    }

    [Fact]
    public void DefaultStateIsAppliedOnStartEnableAndDisable()
    {
        GameObject pop = null;
        CanvasGroup atStart = null;
        EngineLoop.Build(() =>
        {
            pop = new GameObject("Pop");
            pop.AddComponent<CanvasGroup>();
            ShowHide showHide = pop.AddComponent<ShowHide>();
            // ActiveCanvasFade also switches the group's interactable flag along with the fade.
            showHide.showHideType = ShowHide.ShowHideType.ActiveCanvasFade;
            showHide.defaultShow = true;

            GameObject tip = new GameObject("Tip");
            atStart = tip.AddComponent<CanvasGroup>();
            atStart.alpha = 0f;
            showHide = tip.AddComponent<ShowHide>();
            showHide.showHideType = ShowHide.ShowHideType.CanvasFade;
            showHide.playOnAwake = false;
            // With playOnAwake off, doDefaultStart applies the default shown state at start, so
            // alpha reaches 1 within 0.15 s.
            showHide.doDefaultStart = true;
            showHide.defaultShow = true;
        });
        CanvasGroup group = pop.GetComponent<CanvasGroup>();
        Assert.Equal(0f, group.alpha);
        Assert.Equal(0f, atStart.alpha);
        EngineLoop.Run(0.15f);
        Assert.Equal(1f, atStart.alpha);
        // The pop is about halfway through its fade at 0.15 s and is already interactable.
        Assert.Equal(0.5f, group.alpha, 1);
        Assert.True(group.interactable);

        // Disabling snaps the pop to hidden at once, with alpha 0 and not shown. It then stays
        // that way and becomes non-interactable.
        pop.SetActive(false);
        Assert.Equal(0f, group.alpha);
        Assert.False(pop.GetComponent<ShowHide>().currentState);
        EngineLoop.Run(0.5f);
        Assert.False(group.interactable);
        Assert.Equal(0f, group.alpha);

        // Enabling again fades back to the default shown state.
        pop.SetActive(true);
        EngineLoop.Run(0.35f);
        Assert.Equal(1f, group.alpha);
        Assert.True(pop.GetComponent<ShowHide>().currentState);
    }

    [Fact]
    public void RendererFadeFollowsTheDirectionAndAnImmediateShowStaysShown()
    {
        ShowHide fade = null, panel = null;
        EngineLoop.Build(() =>
        {
            fade = new GameObject("Fade").AddComponent<ShowHide>();
            // Starts fully transparent.
            fade.gameObject.AddComponent<CanvasRenderer>().SetColor(Color.clear);
            fade.showHideType = ShowHide.ShowHideType.CanvasRendererFade;
            fade.playOnAwake = false;
            GameObject pop = new GameObject("Pop");
            pop.AddComponent<CanvasGroup>();
            panel = pop.AddComponent<ShowHide>();
            panel.showHideType = ShowHide.ShowHideType.ActiveCanvasFade;
            pop.SetActive(false);
        });
        CanvasRenderer renderer = fade.GetComponent<CanvasRenderer>();

        fade.Show();
        EngineLoop.Run(0.35f);
        Assert.Equal(1f, renderer.GetColor().a);
        // ShowImmediately on an object already shown keeps its alpha at 1.
        fade.ShowImmediately();
        EngineLoop.Step(0.02f);
        Assert.Equal(1f, renderer.GetColor().a);
        fade.Hide();
        EngineLoop.Run(0.35f);
        Assert.Equal(0f, renderer.GetColor().a);

        // ShowImmediately also activates an inactive ActiveCanvasFade object and makes it fully
        // visible.
        panel.ShowImmediately();
        EngineLoop.Run(0.1f);
        Assert.True(panel.gameObject.activeSelf && panel.currentState);
        Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void GroupKeepsOneMemberShown()
    {
        var members = new List<ShowHide>();
        EngineLoop.Build(() =>
        {
            ShowHideGroup group = new GameObject("Group").AddComponent<ShowHideGroup>();
            for (int i = 0; i < 3; i++)
            {
                ShowHide member = new GameObject("Member" + i).AddComponent<ShowHide>();
                // Members of one group: showing one hides the others, whether shown with a tween
                // or immediately, and AllHide hides them all.
                member.SetShowHideGroup(group);
                members.Add(member);
            }
        });
        ShowHideGroup showHideGroup = Object.FindObjectOfType<ShowHideGroup>();

        members[0].Show();
        members[1].Show();
        // Checked right after Show with no time passing, so these activation-type members switch
        // at once.
        Assert.Equal(new[] { false, true, false }, members.ConvertAll(m => m.gameObject.activeSelf));
        members[2].ShowImmediately();
        Assert.Equal(new[] { false, false, true }, members.ConvertAll(m => m.gameObject.activeSelf));
        showHideGroup.AllHide();
        Assert.Equal(new[] { false, false, false }, members.ConvertAll(m => m.gameObject.activeSelf));
    }
}
