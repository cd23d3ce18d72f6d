using System;
using System.Collections.Generic;
using System.Linq;
using easyar;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: the scenes and prefabs the app expects, built in code and registered by name.
/// Boot (the start-up loader) → Init (GameMain, the main pad) → Empty (the AR scan), each change
/// through Loading.
/// </summary>
public static class Host
{
    /// <summary>
    /// The exhibits of the start-up table; each has a tracking group and a content prefab.
    /// </summary>
    public static int[] ExhibitIds => StartUp.Map.Values.Where(id => id >= 0).ToArray();

    /// <summary>
    /// The sounds the app plays by name: the shell's, then each scene's.
    /// </summary>
    public static readonly string[] Sounds =
    {
        "点击", "提示", "游戏胜利",
        "开花音效", // AR_3
        "蚂蚱声音", "蜜蜂嗡嗡", "蝉的叫声", "蚊子嗡嗡", "苍蝇嗡嗡", "蜻蜓嘶嘶", "抓住昆虫", "宝书音效", // AR_4
        "搓泥条", "盘泥条", "装炭", "火燃烧", "铲炭灰", "吸铁石", "安装", "鼓风", "装原料粉", "锤子", "锤凿", "打铁", // AR_5
        "绕软管", "胶枪", // AR_6
        "拖动正确", "错误", // AR_8
        "救护车-低", "救护车-高", // AR_11
        "风吹树叶", "蝉的叫声", "汽车加速音效", "汽车喇叭", "男声哇哦", // AR_12
        "风声", // AR_14
        "扫描到DNA片段", "拖动正确", // AR_17
        "耳机音乐", "背景音乐", // AR_18
        "buttonAudio", "GoldCoinAudio", // AR_21
        "安装机器人", "启动机器人", // AR_24
        "错误", "火车汽笛", "火车行驶", // AR_25 (错误 also AR_31)
        "点击星星云朵问号", "对对碰选中音效", "对对碰消除音效", // AR_31
        "SheJi", // AR_33
        "运动中", "运动完成", "运动背景音乐", // Game_20
        "点击错误", "c2", "c3", "c4", "c5", // Game_32
        "游戏失败", // Game_33
        "风车风声", "风车流水", // AroundTheWindmillMgr
        "发动机关卡胜利", "小汽车行驶", "发动机答对", "发动机答错", "小汽车撞击", // EngineMysteryMgr
        "垃圾分类加分", "垃圾分类扣分", // GarbageSortingMgr
        "QingQiFaDongJiAudio", "FaSheAudio", // HydrogenRocketMgr
        "JiaSuAudio", // TiangongSpaceStationMgr
    };

    /// <summary>
    /// The scenes of the exhibits and games, each built by its builder in example/Scenes/.
    /// </summary>
    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
    {
        { "AR_3", AR_3Scene.Build },
        { "AR_4", AR_4Scene.Build },
        { "AR_5", AR_5Scene.Build },
        { "AR_6", AR_6Scene.Build },
        { "AR_7", AR_7Scene.Build },
        { "AR_8", AR_8Scene.Build },
        { "AR_11", AR_11Scene.Build },
        { "AR_12", AR_12Scene.Build },
        { "AR_13", AR_13Scene.Build },
        { "AR_14", AR_14Scene.Build },
        { "AR_16", AR_16Scene.Build },
        { "AR_17", AR_17Scene.Build },
        { "AR_18", AR_18Scene.Build },
        { "AR_21", AR_21Scene.Build },
        { "AR_24", AR_24Scene.Build },
        { "AR_25", AR_25Scene.Build },
        { "AR_28", AR_28Scene.Build },
        { "AR_31", AR_31Scene.Build },
        { "AR_33", AR_33Scene.Build },
        { "Game_20", Game_20Scene.Build },
        { "Game_23", Game_23Scene.Build },
        { "Game_27", Game_27Scene.Build },
        { "Game_32", Game_32Scene.Build },
        { "Game_33", Game_33Scene.Build },
        { "AroundTheWindmillMgr", AroundTheWindmillMgrScene.Build },
        { "DeepInsideMgr", DeepInsideMgrScene.Build },
        { "EngineMysteryMgr", EngineMysteryMgrScene.Build },
        { "EyeStructureMgr", EyeStructureMgrScene.Build },
        { "GarbageSortingMgr", GarbageSortingMgrScene.Build },
        { "GoldenCutMgr", GoldenCutMgrScene.Build },
        { "HydrogenRocketMgr", HydrogenRocketMgrScene.Build },
        { "MobiusStripMgr", MobiusStripMgrScene.Build },
        { "PipeMusicMgr", PipeMusicMgrScene.Build },
        { "ShipShowMgr", ShipShowMgrScene.Build },
        { "TiangongSpaceStationMgr", TiangongSpaceStationMgrScene.Build },
    };

    /// <summary>
    /// The apps installed on the tablet beside this one, as the launcher's package manager knows them.
    /// </summary>
    public static readonly string[] InstalledPackages = { "com.exhibition.launcher" };

    public static void Register()
    {
        SceneManager.AddScene("Boot", BuildBoot);
        SceneManager.AddScene("Loading", BuildLoading);
        SceneManager.AddScene("Init", BuildInit);
        SceneManager.AddScene("Empty", () => { });
        Addressables.Register("AudioDB", AudioDatabase(Sounds));
        Addressables.Register("StartScreen", new TextAsset("") { name = "StartScreen" });
        Addressables.Register("Common", new TextAsset("") { name = "Common" });
        foreach (KeyValuePair<string, Action> scene in Scenes)
        {
            SceneManager.AddScene(scene.Key, scene.Value);
        }
        foreach (int id in ExhibitIds)
        {
            Addressables.Register("ArContent-" + id, ArContent(id));
            Addressables.Register("StartScreen-" + id, Guide(id));
        }
        AndroidJavaObject.answer = Answer;
    }

    /// <summary>
    /// The launcher's side of the Java calls the app makes: the activity, its package manager, and
    /// a launch intent for an installed package (none for another).
    /// </summary>
    private static object Answer(string className, string method, object[] args)
    {
        switch (method)
        {
            case "currentActivity":
                return new AndroidJavaObject("android.app.Activity");
            case "getPackageManager":
                return new AndroidJavaObject("android.content.pm.PackageManager");
            case "getLaunchIntentForPackage":
                return InstalledPackages.Contains((string)args[0]) ? new AndroidJavaObject("android.content.Intent") : null;
            default:
                return null;
        }
    }

    public static AudioDateBase AudioDatabase(params string[] sounds)
    {
        var db = ScriptableObject.CreateInstance<AudioDateBase>();
        db.database = new AudioDB();
        foreach (TrackType track in new[] { TrackType.Sound, TrackType.Music, TrackType.Sfx })
        {
            db.database.Add(track, new AudioDBItem
            {
                items = sounds.Distinct().Select(s => AudioClip.Create(s, 44100, 1, 44100, false)).ToArray(),
                channel = 8
            });
        }
        return db;
    }

    public static RectTransform Canvas(string name)
    {
        var canvas = new GameObject(name, typeof(RectTransform)).AddComponent<Canvas>();
        return (RectTransform)canvas.transform;
    }

    public static T Ui<T>(Transform parent, string name) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    private static void BuildBoot()
    {
        RectTransform canvas = Canvas("BootCanvas");
        SceneLoader loader = Ui<SceneLoader>(canvas, "Loader");
        loader.sceneToLoad = "Init";
        loader.loadOnEnable = false;
        AssetZipLoader zip = Ui<AssetZipLoader>(canvas, "AssetZipLoader");
        zip.slider = Ui<Slider>(canvas, "Slider");
        zip.percent = Ui<TextMeshProUGUI>(canvas, "Percent");
        zip.tip = Ui<TextMeshProUGUI>(canvas, "Tip");
        zip.loader = loader;
    }

    private static void BuildLoading()
    {
        RectTransform canvas = Canvas("LoadingCanvas");
        LoadingScene loading = Ui<LoadingScene>(canvas, "LoadingScene");
        loading.slider = Ui<Slider>(canvas, "Slider");
        loading.percent = Ui<TextMeshProUGUI>(canvas, "Percent");
    }

    private static void BuildInit()
    {
        GameMain main = new GameObject("GameMain").AddComponent<GameMain>();
        main.ArMode = ArRig();
        Camera camera = new GameObject("MainCamera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.transform.SetParent(main.transform);
        camera.gameObject.SetActive(false);
        main.mainCamera = camera;

        RectTransform root = Canvas("UIRoot");
        root.gameObject.AddComponent<UIRoot>();
        MainPad pad = Ui<MainPad>(root, "MainPad");
        pad.ScanPad = Ui<RectTransform>(pad.transform, "ScanPad").gameObject;
        pad.TitlePad = Ui<RectTransform>(pad.transform, "TitlePad").gameObject;
        pad.BgPad = Ui<RectTransform>(pad.transform, "BgPad").gameObject;
        pad.ScanPad.SetActive(false);
        pad.BgPad.SetActive(false);
        pad.Title = Ui<TextMeshProUGUI>(pad.TitlePad.transform, "Title");
        pad.last = Ui<Button>(pad.TitlePad.transform, "Last");
        pad.next = Ui<Button>(pad.TitlePad.transform, "Next");
        pad.last.onClick.AddListener(main.ChooseLast);
        pad.next.onClick.AddListener(main.ChooseNext);
        pad.Slider = Ui<Slider>(pad.transform, "Slider");
        pad.number = Ui<TextMeshProUGUI>(pad.Slider.transform, "Number");
        pad.go = Ui<Button>(pad.Slider.transform, "Go");
        Ui<Button>(pad.TitlePad.transform, "BackToMain").onClick.AddListener(pad.BackToMain);
        Toggle sound = Ui<Toggle>(pad.TitlePad.transform, "SoundToggle");
        sound.isOn = true;
        sound.onValueChanged.AddListener(pad.SoundToggle);
        pad.titles = Enumerable.Range(0, ExhibitIds.Max() + 1).Select(id => "AR_" + id).ToArray();
    }

    /// <summary>
    /// The AR rig GameMain puts under itself: the easyar session and the multi-target control.
    /// </summary>
    public static GameObject ArRig()
    {
        return EngineLoop.Prefab("ArMode", root =>
        {
            root.AddComponent<EasyARController>();
            ARSession session = new GameObject("ARSession").AddComponent<ARSession>();
            session.transform.SetParent(root.transform);
            new GameObject("ImageTracker").AddComponent<ImageTrackerFrameFilter>().transform.SetParent(session.transform);
            new GameObject("CameraDevice").AddComponent<VideoCameraDevice>().transform.SetParent(session.transform);
            var control = new GameObject("MultiTarget").AddComponent<ImageTrackingMultiTargetControl>();
            control.transform.SetParent(root.transform);
            control.Session = session;
        });
    }

    /// <summary>
    /// What a recognised exhibit shows: its found event asks GameMain for the exhibit's scene.
    /// </summary>
    public static GameObject ArContent(int id)
    {
        return EngineLoop.Prefab("ArContent-" + id, root =>
        {
            RecognizeAR recognize = root.AddComponent<RecognizeAR>();
            recognize.arId = id;
            recognize.arScene = "AR_" + id;
            root.AddComponent<ARRecogNode>().TargetFound.AddListener(recognize.FoundAR);
        });
    }

    /// <summary>
    /// An exhibit's guide: its start screen with the AR button. No file says which game goes with
    /// which exhibit, so it has no game button.
    /// </summary>
    public static GameObject Guide(int id)
    {
        return EngineLoop.Prefab("StartScreen-" + id, root =>
        {
            StartScreen screen = root.AddComponent<StartScreen>();
            screen.ArId = id;
            screen.arButton = Ui<Button>(root.transform, "ArButton");
        });
    }

    /// <summary>
    /// Boots the app and plays the launcher: once the app sends "OnInit", "OpenAr" with the key.
    /// </summary>
    public static void Start(string key)
    {
        Register();
        SceneManager.LoadScene("Boot");
        for (int frame = 0; frame < 600 && !AndroidJavaObject.calls.Any(c => c.args.Contains("OnInit")); frame++)
        {
            EngineLoop.Step(1f / 60f);
        }
        Send("OpenAr", key);
    }

    /// <summary>
    /// Shows the camera an exhibit's picture, as a visitor pointing the tablet would: a target of
    /// its tracking group is found.
    /// </summary>
    public static void ShowPicture(int id)
    {
        GameMain.Instance.transform.Find("ArMode(Clone)/MultiTarget/group_" + id).GetComponentInChildren<ImageTargetController>().SetTracked(true);
    }

    /// <summary>
    /// The launcher's receiver, once the app has handed it over.
    /// </summary>
    public static AndroidJavaProxy Receiver()
    {
        return (AndroidJavaProxy)AndroidJavaObject.calls.LastOrDefault(c => c.methodName == "SetUnityReceiver").args?[0];
    }

    /// <summary>
    /// The launcher sends a message to the app.
    /// </summary>
    public static void Send(string msg, string param)
    {
        Receiver().Invoke("AndroidCallUnityMsg", new object[] { msg, param });
    }
}
