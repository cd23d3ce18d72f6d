/*
 * Tests the main pad, which reacts to app-wide signals: panel visibility, the title chosen by AR
 * or game id, the guide start screen and the debug-only exhibit picker. It also tests the
 * StartScreen that dispatches the choose signals. Pad builds the pad in a fresh canvas with named
 * child controls and a five-entry title table, then steps one frame before any signal is sent.
 * Tests that start the app instead find the pad the app created.
 */
using System.Linq;
using Supyrb;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MainPadTests : EngineTest
{
    private MainPad Pad(bool debugBuild)
    {
        // Set before the pad is built, so the pad sees the chosen build type from its start.
        Debug.isDebugBuild = debugBuild;
        MainPad pad = null;
        EngineLoop.Build(() =>
        {
            pad = Host.Ui<MainPad>(Host.Canvas("UIRoot"), "MainPad");
            pad.ScanPad = Host.Ui<RectTransform>(pad.transform, "ScanPad").gameObject;
            pad.TitlePad = Host.Ui<RectTransform>(pad.transform, "TitlePad").gameObject;
            pad.BgPad = Host.Ui<RectTransform>(pad.transform, "BgPad").gameObject;
            pad.Title = Host.Ui<TextMeshProUGUI>(pad.transform, "Title");
            pad.last = Host.Ui<Button>(pad.transform, "Last");
            pad.next = Host.Ui<Button>(pad.transform, "Next");
            pad.Slider = Host.Ui<Slider>(pad.transform, "Slider");
            pad.number = Host.Ui<TextMeshProUGUI>(pad.transform, "Number");
            pad.go = Host.Ui<Button>(pad.transform, "Go");
            // Indexed by AR id, so ChooseArSignal with 3 shows "三".
            pad.titles = new[] { "零", "一", "二", "三", "四" };
        });
        // One step lets the pad finish starting up before signals are dispatched.
        EngineLoop.Step(0.02f);
        return pad;
    }

    [Fact]
    public void PanelsAndTitleFollowTheirSignals()
    {
        MainPad pad = Pad(false);
        Signals.Get<ARScanSignal>().Dispatch(false);
        Signals.Get<MainBgPadSignal>().Dispatch(false);
        Signals.Get<TitlePadSignal>().Dispatch(false);
        Assert.False(pad.ScanPad.activeSelf || pad.BgPad.activeSelf || pad.TitlePad.activeSelf);
        Signals.Get<TitlePadSignal>().Dispatch(true);
        Assert.True(pad.TitlePad.activeSelf);

        Signals.Get<ChooseArSignal>().Dispatch(3);
        Assert.Equal("三", pad.Title.text);
        // A game choice replaces the AR title with the fixed "AR扫描" text instead of looking one up
        // in titles.
        Signals.Get<ChooseGameSignal>().Dispatch(-1);
        Assert.Equal("AR扫描", pad.Title.text);

        // While the pad is inactive an AR choice must leave the title unchanged. In a release
        // build the picker controls stay hidden.
        pad.gameObject.SetActive(false);
        Signals.Get<ChooseArSignal>().Dispatch(4);
        Assert.Equal("AR扫描", pad.Title.text);
        Assert.False(pad.last.gameObject.activeSelf || pad.Slider.gameObject.activeSelf);
    }

    [Fact]
    public void GuideSignalPutsOneStartScreenOnTopAndHidesIt()
    {
        MainPad pad = Pad(false);
        // The guide prefab is registered under "StartScreen-" plus the current AR id, so id 4
        // loads this one.
        Addressables.Register("StartScreen-4", EngineLoop.Prefab("Guide", root => { }));
        GameMain.CurrentArID = 4;
        Signals.Get<ShowGuideSignal>().Dispatch(true);
        EngineLoop.Step(0.02f);
        // A second show request right after the first must not create a second copy.
        Signals.Get<ShowGuideSignal>().Dispatch(true);
        EngineLoop.Run(0.1f);
        Transform[] guides = pad.GetComponentsInChildren<Transform>().Where(t => t.name == "Guide(Clone)").ToArray();
        Assert.Single(guides);
        // The guide must be the last child so it draws on top of the pad's other panels.
        Assert.Equal(pad.transform.childCount - 1, guides[0].GetSiblingIndex());

        Signals.Get<ShowGuideSignal>().Dispatch(false);
        Assert.False(guides[0].gameObject.activeSelf);
    }

    [Fact]
    public void DebugPickerOpensTheChosenExhibitAndTheToggleMutes()
    {
        Debug.isDebugBuild = true;
        App.Start("AR_3");
        MainPad pad = Object.FindObjectOfType<MainPad>();
        Assert.True(pad.last.gameObject.activeSelf && pad.next.gameObject.activeSelf && pad.Slider.gameObject.activeSelf);
        // The slider range covers every StartUp entry: its max is the count minus one, an index.
        Assert.Equal(StartUp.Count() - 1, pad.Slider.maxValue);

        // The slider holds an index into StartUp, not the exhibit id. GetValueIndex maps id 8 to
        // that index, and the number label shows the index.
        pad.Slider.value = StartUp.GetValueIndex(8);
        Assert.Equal(StartUp.GetValueIndex(8).ToString(), pad.number.text);
        Visitor.Press(pad.go);
        EngineLoop.Run(1f);
        // Pressing go with the index for id 8 must preset the "AR_8" key and set the current id to
        // 8.
        Assert.Equal("AR_8", GameMain.PreSetARKey);
        Assert.Equal(8, GameMain.CurrentArID);

        pad.TitlePad.GetComponentInChildren<Toggle>().OnPointerClick(new PointerEventData());
        Assert.True(SimpleAudioMgr.Instance.IsMusicMute() && SimpleAudioMgr.Instance.IsSfxMute());
        // Switched off before pressing back. The last recorded Java call must then carry "Quit" as
        // its first argument.
        Debug.isDebugBuild = false;
        Visitor.Press(pad.TitlePad.transform, "BackToMain");
        Assert.Equal("Quit", AndroidJavaObject.calls.Last().args[0]);
    }

    [Fact]
    public void StartScreenChoosesItsModeByButtonOrAtOnce()
    {
        int ar = -1, game = -1;
        bool? guide = null;
        Signals.Get<ChooseArSignal>().AddListener(id => ar = id);
        Signals.Get<ChooseGameSignal>().AddListener(id => game = id);
        Signals.Get<ShowGuideSignal>().AddListener(show => guide = show);
        StartScreen both = null;
        EngineLoop.Build(() =>
        {
            both = new GameObject("Both").AddComponent<StartScreen>();
            both.ArId = 5;
            both.GameId = 20;
            both.arButton = Host.Ui<Button>(both.transform, "Ar");
            both.gameButton = Host.Ui<Button>(both.transform, "Game");
        });
        // Building a StartScreen that has both buttons must not choose anything by itself.
        Assert.Equal(-1, ar);
        both.arButton.onClick.Invoke();
        Assert.Equal(5, ar);
        // Choosing AR also dispatches ShowGuideSignal with false.
        Assert.False(guide);
        both.gameButton.onClick.Invoke();
        Assert.Equal(20, game);

        // A StartScreen with only an AR id and no buttons chooses that id as soon as it is built.
        EngineLoop.Build(() => new GameObject("ArOnly").AddComponent<StartScreen>().ArId = 6);
        Assert.Equal(6, ar);
    }
}
