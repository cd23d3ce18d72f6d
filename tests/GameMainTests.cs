/*
 * Tests GameMain's exhibit flow, started by App.Start with a launcher key and driven by Host
 * messages, signals and button clicks, with Unity log messages collected in _log. The tests cover
 * which AR groups are active for a key, config lookup by id, content that fails to load,
 * rebuilding groups, guides opened from the scan or from next and last, launching Android
 * packages, tracking found and lost, and leaving the AR rig for a game.
 */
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
        // "AR_17" ends in the Empty scene with CurrentArID 17, only group 17 active and the key as
        // the title.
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
        // "all" sets CurrentArID to -100 and activates groups across the range, checked at 3 and
        // 33.
        Assert.Equal(-100, GameMain.CurrentArID);
        Assert.True(App.Group(3).gameObject.activeSelf && App.Group(33).gameObject.activeSelf);

        // With loadAll off, an id of 40 makes the scan signal only log a message.
        GameMain.Instance.loadAll = false;
        GameMain.CurrentArID = 40;
        Signals.Get<ARScanSignal>().Dispatch(true);
        EngineLoop.Run(0.2f);
        Assert.Contains("该展项还未开放", _log);
    }

    [Fact]
    public void GroupsAreChosenByTheirIdsWhenTheConfigListsOnlyTheOpenExhibits()
    {
        // Builds one config group; for id 3 its image is AR_3 with prefab ArContent-3 at scale
        // 0.1.
        string Group(int id) => "{\"id\":" + id + ",\"images\":[{\"pathType\":1,\"fullPath\":[\"RecognitionImage/" + id + "/target.etd\"],\"name\":\"AR_" + id + "\",\"prefab\":\"ArContent-" + id + "\",\"scale\":0.1}]}";
        // The config lists only 3 and 17, so App.Group(17) being found shows groups are looked up
        // by id rather than by list position.
        Addressables.Register("ArConfig", new TextAsset("{\"groups\":[" + Group(3) + "," + Group(17) + "]}"));
        App.Start("AR_17");
        Assert.True(App.Group(17).gameObject.activeSelf);
        Assert.False(App.Group(3).gameObject.activeSelf);

        Host.Send("OpenAr", "all");
        EngineLoop.Run(1f);
        Assert.True(App.Group(3).gameObject.activeSelf && App.Group(17).gameObject.activeSelf);
    }

    [Fact]
    public void APictureWhoseContentFailedToLoadOpensNothingAndRebuiltGroupsAreMadeAgain()
    {
        // With ArContent-3 unreachable, showing the picture logs a line starting "Found target"
        // but the scene stays Empty.
        Addressables.SetUnreachable("ArContent-3");
        App.Start("AR_3");
        Host.ShowPicture(3);
        EngineLoop.Run(3f);
        Assert.Equal("Empty", SceneManager.GetActiveScene().name);
        Assert.Contains(_log, line => line.StartsWith("Found target"));

        ImageTrackingMultiTargetControl control = GameMain.Instance.imageTrackingMultiTargetControl;
        // After ReBuild, CreateDone is true, 34 group_ children exist, and group 33 has a target
        // controller found even while inactive.
        control.ReBuild();
        EngineLoop.Run(0.5f);
        Assert.True(control.CreateDone);
        Assert.Equal(34, control.transform.Cast<Transform>().Count(t => t.name.StartsWith("group_")));
        Assert.NotNull(App.Group(33).GetComponentInChildren<ImageTargetController>(true));
    }

    /// The guide on top of the main pad, then its AR button pressed.
    private static StartScreen PressGuide(MainPad pad)
    {
        // The newest guide is the last child of the main pad.
        StartScreen guide = pad.transform.GetChild(pad.transform.childCount - 1).GetComponent<StartScreen>();
        Assert.True(guide.gameObject.activeSelf);
        guide.arButton.onClick.Invoke();
        EngineLoop.Run(0.5f);
        return guide;
    }

    [Fact]
    public void LauncherOpenArInTheScanShowsTheNewGuideWhoseArButtonSwitchesTracking()
    {
        App.Start("AR_6");
        MainPad pad = Object.FindObjectOfType<MainPad>();

        // OpenAr during the AR_6 scan opens a guide for 12; its AR button hides the guide and
        // moves tracking from group 6 to 12.
        Host.Send("OpenAr", "AR_12");
        EngineLoop.Run(0.5f);
        StartScreen guide = PressGuide(pad);

        Assert.Equal(12, guide.ArId);
        Assert.False(guide.gameObject.activeSelf);
        Assert.True(App.Group(12).gameObject.activeSelf);
        Assert.False(App.Group(6).gameObject.activeSelf);
        Assert.Equal("AR_12", pad.Title.text);
    }

    [Fact]
    public void MainPadNextAndLastStepExhibitsThroughTheirGuides()
    {
        App.Start("AR_17");
        MainPad pad = Object.FindObjectOfType<MainPad>();

        // From 17, next leads to 18 and last leads back to 17, each through a guide.
        pad.next.onClick.Invoke();
        EngineLoop.Run(0.5f);
        Assert.Equal(18, PressGuide(pad).ArId);
        Assert.True(App.Group(18).gameObject.activeSelf);
        Assert.Equal("AR_18", pad.Title.text);

        pad.last.onClick.Invoke();
        EngineLoop.Run(0.5f);
        Assert.Equal(17, PressGuide(pad).ArId);
        Assert.True(App.Group(17).gameObject.activeSelf);
        Assert.False(App.Group(18).gameObject.activeSelf);
    }

    [Fact]
    public void OpenPackageStartsAnInstalledAppAndOnlyLogsForAMissingOne()
    {
        App.Start("AR_17");

        // For an installed package the last Android call is Activity.startActivity with one
        // AndroidJavaObject argument.
        GameMain.Instance.OpenPackage(Host.InstalledPackages[0]);
        var start = AndroidJavaObject.calls.Last();
        Assert.Equal(("android.app.Activity", "startActivity"), (start.className, start.methodName));
        Assert.IsType<AndroidJavaObject>(Assert.Single(start.args));

        // Only calls made after this count are checked, so the earlier startActivity is ignored.
        int calls = AndroidJavaObject.calls.Count;
        GameMain.Instance.OpenPackage("com.exhibition.missing");
        Assert.DoesNotContain(AndroidJavaObject.calls.Skip(calls), c => c.methodName == "startActivity");
        Assert.Contains("未安装此软件：com.exhibition.missing", _log);
    }

    [Fact]
    public void FoundTargetOpensTheExhibitSceneAndLostIsPassedOn()
    {
        int lost = 0;
        App.Start("AR_3");
        SceneManager.AddScene("AR_3", () => { });
        Transform multiTarget = App.Group(3).parent;
        // Counts TargetLost events on the ArContent-3 clone under group 3's parent.
        multiTarget.Find("ArContent-3(Clone)").GetComponent<ARRecogNode>().TargetLost.AddListener(() => lost++);
        ImageTargetController target = App.Group(3).GetComponentInChildren<ImageTargetController>();

        // Found and then lost in the same frame still raises one lost event, and the AR_3 scene
        // loads within 1 s.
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

        // Choosing game 20 disposes the display, worker and session assembly, destroys the
        // controller, hides the main camera and loads Game_20.
        Signals.Get<ChooseGameSignal>().Dispatch(20);
        EngineLoop.Run(1f);
        Assert.True(ar.Display.disposed && ar.Worker.disposed && session.Assembly.disposed);
        Assert.False(ar);
        Assert.False(GameMain.Instance.mainCamera.gameObject.activeSelf);
        Assert.Equal("Game_20", SceneManager.GetActiveScene().name);

        GameMain.Instance.ReTry();
        EngineLoop.Run(1f);
        // Two builds: the first load plus the one from ReTry.
        Assert.Equal(2, builds);

        // Outside a debug build BackHome sends Quit to the launcher; with isDebugBuild set it
        // returns to the Empty scene.
        GameMain.Instance.BackHome();
        Assert.Equal("Quit", AndroidJavaObject.calls.Last().args[0]);
        Debug.isDebugBuild = true;
        GameMain.Instance.BackHome();
        EngineLoop.Run(1f);
        Assert.Equal("Empty", SceneManager.GetActiveScene().name);
    }
}
