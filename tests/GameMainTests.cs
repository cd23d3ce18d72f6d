using System.Collections.Generic;
using System.Linq;
using easyar;
using Supyrb;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;
using Xunit;

public class GameMainTests : EngineTest
{
    private readonly List<string> _log = new List<string>();

    public GameMainTests()
    {
        Application.logMessageReceived += (message, stack, type) => _log.Add(message);
    }

    [Fact]
    public void LauncherOpenArStartsTheTrackingOfThatExhibit()
    {
        App.Start("AR_17");

        Assert.Equal("Empty", SceneManager.GetActiveScene().name);
        Assert.Equal(17, GameMain.CurrentArID);
        MainPad pad = Object.FindObjectOfType<MainPad>();
        Assert.True(pad.ScanPad.activeSelf && pad.BgPad.activeSelf && pad.TitlePad.activeSelf);
        Assert.Equal("AR_17", pad.Title.text);
        Assert.True(App.Group(17).gameObject.activeSelf);
        Assert.False(App.Group(3).gameObject.activeSelf);
        Assert.True(GameMain.Instance.mainCamera.gameObject.activeSelf);
    }

    [Fact]
    public void AllKeyTracksEveryGroupAndAnUnknownExhibitOnlyLogs()
    {
        App.Start("all");
        Assert.Equal(-100, GameMain.CurrentArID);
        Assert.True(App.Group(3).gameObject.activeSelf && App.Group(33).gameObject.activeSelf);

        GameMain.Instance.loadAll = false;
        GameMain.CurrentArID = 40;
        Signals.Get<ARScanSignal>().Dispatch(true);
        EngineLoop.Run(0.2f);
        Assert.Contains("该展项还未开放", _log);
    }

    [Fact]
    public void SteppingExhibitsShowsTheGuideOnlyWhereAStartScreenExists()
    {
        App.Start("AR_17");
        Addressables.Register("StartScreen-18", EngineLoop.Prefab("Guide18", root => { }));
        MainPad pad = Object.FindObjectOfType<MainPad>();

        GameMain.Instance.ChooseNext();
        EngineLoop.Run(0.2f);
        Assert.Equal(18, GameMain.CurrentArID);
        Transform guide = pad.transform.GetChild(pad.transform.childCount - 1);
        Assert.Equal("Guide18(Clone)", guide.name);
        Assert.True(guide.gameObject.activeSelf);

        GameMain.Instance.ChooseLast();
        EngineLoop.Run(0.2f);
        Assert.Equal(17, GameMain.CurrentArID);
        Assert.False(guide.gameObject.activeSelf);
    }

    [Fact]
    public void FoundTargetOpensTheExhibitSceneAndLostIsPassedOn()
    {
        int lost = 0;
        App.Start("AR_3");
        SceneManager.AddScene("AR_3", () => { });
        Transform multiTarget = App.Group(3).parent;
        multiTarget.Find("ArContent-3(Clone)").GetComponent<ARRecogNode>().TargetLost.AddListener(() => lost++);
        ImageTargetController target = App.Group(3).GetComponentInChildren<ImageTargetController>();

        target.SetTracked(true);
        target.SetTracked(false);
        EngineLoop.Run(1f);
        Assert.Equal(1, lost);
        Assert.Equal("AR_3", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ChoosingAGameDisposesTheRigThenRetryAndHomeLeaveIt()
    {
        int builds = 0;
        App.Start("AR_3");
        SceneManager.AddScene("Game_20", () => builds++);
        EasyARController ar = GameMain.Instance.GetComponentInChildren<EasyARController>();
        ARSession session = GameMain.Instance.GetComponentInChildren<ARSession>();

        Signals.Get<ChooseGameSignal>().Dispatch(20);
        EngineLoop.Run(1f);
        Assert.True(ar.Display.disposed && ar.Worker.disposed && session.Assembly.disposed);
        Assert.False(ar);
        Assert.False(GameMain.Instance.mainCamera.gameObject.activeSelf);
        Assert.Equal("Game_20", SceneManager.GetActiveScene().name);

        GameMain.Instance.ReTry();
        EngineLoop.Run(1f);
        Assert.Equal(2, builds);

        GameMain.Instance.BackHome();
        Assert.Equal("Quit", AndroidJavaObject.calls.Last().args[0]);
        Debug.isDebugBuild = true;
        GameMain.Instance.BackHome();
        EngineLoop.Run(1f);
        Assert.Equal("Empty", SceneManager.GetActiveScene().name);
    }
}
