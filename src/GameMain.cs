/*
 * Coordinates the AR flow: it reacts to platform messages, scene loads and signals, keeps the
 * current AR id, and builds or tears down the AR prefab. An outside OpenAr stores a key and maps
 * it to an id, then loads the Empty scene unless it is already active; OnSceneLoaded for Empty
 * broadcasts the id and rebuilds AR. LoadAR instantiates the prefab once and waits in a coroutine
 * until the multi-target tracker reports CreateDone before turning on the camera and choosing a
 * group. The id and index are static and shared, and the id -100 switches into load-all mode.
 */
using Supyrb;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;

public class GameMain : SingletonMono<GameMain>
{
    public GameObject ArMode;

    public static string PreSetARKey = string.Empty;

    public static int CurrentArIndex = 0;
    public static int CurrentArID = 0;

    ARScanSignal _arScanSignal;
    MuteMusicSignal _muteMusicSignal;
    ChooseArSignal _chooseArSignal;
    ChooseGameSignal _chooseGameSignal;
    RecognizeArSignal _recognizeArSignal;

    public Camera mainCamera;

    public ImageTrackingMultiTargetControl imageTrackingMultiTargetControl;

    public bool quitOpenApp = false;
    public string mainPkgName;

    GameObject _arObj;

    public bool loadAll = false;

    public override void OnSingletonInit()
    {
        base.OnSingletonInit();
        // Registers OnOpenAr for the platform's OpenAr message so an outside launch can pick the
        // AR by key.
        Native.Modules.MsgCom.PlatformMsgCom.RegisterMsg("OpenAr", OnOpenAr);
        _ = StartUp.Map;
        // The local shares the field's name, hence this. below; the flag and build id are kept
        // only when the info asks to open an app.
        var quitOpenApp = StartUp.GetQuitAppInfo();
        if (quitOpenApp != null && quitOpenApp.openApp)
        {
            this.quitOpenApp = true;
            mainPkgName = quitOpenApp.buildId;
        }
    }

    void OnEnable()
    {
        Debug.Log("GameMain OnEnable");
        _arScanSignal = Signals.Get<ARScanSignal>();
        _arScanSignal.AddListener(OnArScan);
        _chooseArSignal = Signals.Get<ChooseArSignal>();
        _chooseArSignal.AddListener(OnChooseAr);
        _chooseGameSignal = Signals.Get<ChooseGameSignal>();
        _chooseGameSignal.AddListener(OnChooseGame);
        _muteMusicSignal = Signals.Get<MuteMusicSignal>();
        _muteMusicSignal.AddListener(OnMuteMusic);
        _recognizeArSignal = Signals.Get<RecognizeArSignal>();
        _recognizeArSignal.AddListener(OnRecognizeArSignal);
        SceneManager.sceneUnloaded += OnSceneUnLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
        // Both values are reset on every enable; debug builds keep id 0 and return, other builds
        // read the start-up id.
        CurrentArID = 0;
        CurrentArIndex = 0;
        if (UnityEngine.Debug.isDebugBuild)
        {
            CurrentArID = 0;
            return;
        }
        CurrentArID = StartUp.ReadStartUpID();
    }

    /// <summary>
    /// Removes exactly what OnEnable added, so a disabled instance stops receiving signals and
    /// scene events.
    /// </summary>
    void OnDisable()
    {
        _arScanSignal.RemoveListener(OnArScan);
        _chooseArSignal.RemoveListener(OnChooseAr);
        _chooseGameSignal.RemoveListener(OnChooseGame);
        _muteMusicSignal.RemoveListener(OnMuteMusic);
        _recognizeArSignal.RemoveListener(OnRecognizeArSignal);
        SceneManager.sceneUnloaded -= OnSceneUnLoaded;
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
    }

    public void OnOpenAr(string id)
    {
        PreSetARKey = id;
        Debug.Log("OnOpenAr PreSetARKey " + PreSetARKey);
        OpenAr();
    }

    void OpenAr()
    {
        // An empty key leaves CurrentArID as set by OnEnable or an earlier choice.
        if (!string.IsNullOrEmpty(PreSetARKey))
        {
            Debug.Log("PreSetARKey " + PreSetARKey);
            CurrentArID = StartUp.GetArId(PreSetARKey);
        }
        Debug.Log("CurrentArID " + CurrentArID);
        // loadAll is set here and nowhere reset in this class, and OnChooseId ignores calls while
        // the id stays -100.
        if (CurrentArID == -100)
        {
            loadAll = true;
        }
        // Outside Empty the scene switch does the rest, because OnSceneLoaded for Empty dispatches
        // the choice and reloads AR; inside Empty the choice is made directly.
        if (SceneManager.GetActiveScene().name != "Empty")
        {
            SceneMgr.Instance.LoadAddressableScene("Empty", LoadSceneMode.Single);
        }
        else
        {
            if (loadAll)
            {
                Signals.Get<ChooseArSignal>().Dispatch(CurrentArID);
                LoadAR();
            }
            else
            {
                OnChooseId(CurrentArID);
            }
        }
    }

    void OnArScan(bool show)
    {
        if (show)
        {
            LoadAR();
        }
        else
        {
            UnLoadAR();
        }
        mainCamera.gameObject.SetActive(show);
    }

    public void ChooseNext()
    {
        // The index is recomputed from the id because the id also changes through signals and
        // recognition.
        CurrentArIndex = StartUp.GetValueIndex(CurrentArID);
        var count = StartUp.Count();
        // Clamp keeps the index within 0..count-1, so the last entry stays chosen: with 5 ids at
        // index 4, 5 clamps to 4.
        var nextIndex = Mathf.Clamp(CurrentArIndex + 1, 0, count > 0 ? count - 1 : count);
        var id = StartUp.GetValue(CurrentArIndex = nextIndex);
        OnChooseId(id);
    }

    public void ChooseLast()
    {
        CurrentArIndex = StartUp.GetValueIndex(CurrentArID);
        var count = StartUp.Count();
        // Clamp stops at 0, so stepping back from the first entry keeps it chosen.
        var nextIndex = Mathf.Clamp(CurrentArIndex - 1, 0, count);
        var id = StartUp.GetValue(CurrentArIndex = nextIndex);
        OnChooseId(id);
    }

    /// <summary>
    /// Only probes whether the addressable StartScreen-&lt;id&gt; loads (id 3 gives
    /// "StartScreen-3") and shows or hides the guide from that; it builds no AR, and load-all mode
    /// ignores the call.
    /// </summary>
    public void OnChooseId(int id)
    {
        if (CurrentArID == -100)
        {
            return;
        }
        CurrentArID = id;
        var loadData = Addressables.LoadAssetAsync<GameObject>("StartScreen-" + CurrentArID);
        loadData.Completed += delegate (AsyncOperationHandle<GameObject> handle)
        {
            switch (handle.Status)
            {
                case AsyncOperationStatus.Succeeded:
                    // A success with a null result dispatches nothing, so the guide keeps its
                    // current state.
                    if (handle.Result)
                    {
                        Signals.Get<ShowGuideSignal>().Dispatch(true);
                    }
                    break;
                default:
                    Signals.Get<ShowGuideSignal>().Dispatch(false);
                    break;
            }
            // The load only tells whether the guide exists.
            Addressables.Release(handle);
        };
    }

    /// <summary>
    /// A recognised target sets the id, announces it and replaces the current scene with the named
    /// one.
    /// </summary>
    void OnRecognizeArSignal(int arid, string scene)
    {
        CurrentArID = arid;
        Signals.Get<ChooseArSignal>().Dispatch(CurrentArID);
        SceneMgr.Instance.LoadAddressableScene(scene, LoadSceneMode.Single);
    }

    void OnChooseAr(int id)
    {
        CurrentArID = id;
        LoadAR();
    }

    /// <summary>
    /// AR is stopped and torn down before Game_&lt;id&gt; replaces the scene, so the camera and
    /// tracker are not left running.
    /// </summary>
    void OnChooseGame(int gameId)
    {
        Signals.Get<ARScanSignal>().Dispatch(false);
        mainCamera.gameObject.SetActive(false);
        UnLoadAR();
        SceneMgr.Instance.LoadAddressableScene("Game_" + gameId, LoadSceneMode.Single);
    }

    void OnMuteMusic(bool on)
    {
        SimpleAudioMgr.Instance.MuteMusic(on);
        SimpleAudioMgr.Instance.MuteSfx(on);
        SimpleAudioMgr.Instance.MuteSound(on);
    }

    /// <summary>
    /// An existing instance is reused and only reactivated; the tracker reference is refreshed from
    /// a MultiTarget child when one exists, otherwise the assigned one is used.
    /// </summary>
    void LoadAR()
    {
        if (!_arObj)
        {
            _arObj = Instantiate(ArMode, transform);
        }
        _arObj.SetActive(true);
        var multiTarget = _arObj.transform.Find("MultiTarget");
        if (multiTarget)
        {
            imageTrackingMultiTargetControl = multiTarget.GetComponent<ImageTrackingMultiTargetControl>();
        }
        if (imageTrackingMultiTargetControl)
        {
            imageTrackingMultiTargetControl.LoadSetting();
            // LoadSetting starts the setup, and choosing a group has to wait until it reports
            // CreateDone.
            StartCoroutine(WaitSetting());
        }
    }

    private IEnumerator WaitSetting()
    {
        // WaitUntil checks the flag once per frame.
        yield return new WaitUntil(() =>
        {
            return imageTrackingMultiTargetControl.CreateDone;
        });
        if (loadAll)
        {
            mainCamera.gameObject.SetActive(true);
            imageTrackingMultiTargetControl.OnChooseAllGroup();
        }
        else
        {
            // An id with no group leaves the camera off and only logs that this exhibit is not
            // open yet.
            if (imageTrackingMultiTargetControl.HasGroup(CurrentArID))
            {
                mainCamera.gameObject.SetActive(true);
                imageTrackingMultiTargetControl.OnChooseGroup(CurrentArID);
            }
            else
            {
                Debug.Log("该展项还未开放");
            }
        }
    }

    void UnLoadAR()
    {
        if (!_arObj)
        {
            return;
        }
        // The EasyAR display, worker and session assembly are disposed explicitly before the
        // object is deactivated and destroyed.
        var arController = _arObj.GetComponentInChildren<easyar.EasyARController>();
        arController.Display.Dispose();
        arController.Worker.Dispose();
        var arSession = _arObj.GetComponentInChildren<easyar.ARSession>();
        arSession.Assembly.Dispose();
        _arObj.SetActive(false);
        if (_arObj)
        {
            Destroy(_arObj);
            // Destroy waits for the end of the frame; clearing the field lets a second unload in
            // the same frame (OnChooseGame after ARScanSignal(false)) return early.
            _arObj = null;
        }
    }

    public void ReLoad()
    {
        mainCamera.gameObject.SetActive(true);
        LoadAR();
    }

    /// <summary>
    /// Leaving any scene except Loading stops all audio, so sounds of the old scene do not carry
    /// on.
    /// </summary>
    void OnSceneUnLoaded(Scene scene)
    {
        Debug.Log("OnSceneUnLoaded " + scene.name);
        if (scene.name != "Loading")
        {
            SimpleAudioMgr.Instance.StopAll();
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("OnSceneLoaded " + scene.name);
        // Arriving at Empty shows the AR home page: background, choice, scan state and title are
        // announced, then AR is rebuilt.
        if (scene.name == "Empty")
        {
            // show ar page
            if (loadAll)
            {
                // In load-all mode the id is forced back to -100 so ChooseArSignal listeners
                // receive the load-all marker.
                CurrentArID = -100;
            }
            Signals.Get<MainBgPadSignal>().Dispatch(true);
            Signals.Get<ChooseArSignal>().Dispatch(CurrentArID);
            Signals.Get<ARScanSignal>().Dispatch(true);
            Signals.Get<TitlePadSignal>().Dispatch(true);
            // The web camera is stopped before ReLoad turns the AR camera on.
            WebCam.Instance.StopCam();
            ReLoad();
        }
        if (scene.name == "Loading")
        {
            Signals.Get<ARScanSignal>().Dispatch(false);
        }
        // Init hands over to OpenAr, which either loads Empty or makes the choice directly when
        // Empty is already active.
        if (scene.name == "Init")
        {
            OpenAr();
        }
    }

    void OnActiveSceneChanged(Scene previous, Scene next)
    {
        Debug.Log("OnActiveSceneChanged " + previous.name + " " + next.name);
    }

    /// <summary>
    /// Reloads the active scene by name as a single scene.
    /// </summary>
    public void ReTry()
    {
        var sceneName = SceneManager.GetActiveScene().name;
        SceneMgr.Instance.LoadAddressableScene(sceneName, LoadSceneMode.Single);
    }

    /// <summary>
    /// Debug builds return to Empty; other builds ask the platform to quit.
    /// </summary>
    public void BackHome()
    {
        if (Debug.isDebugBuild)
        {
            if (SceneManager.GetActiveScene().name != "Empty")
            {
                SceneMgr.Instance.LoadAddressableScene("Empty", LoadSceneMode.Single);
            }
        }
        else
        {
            Quit();
        }
    }

    /// <summary>
    /// Starts another installed Android app through its launch intent; a null activity falls back
    /// to Unity's current activity, and a package with no launch intent is only logged.
    /// </summary>
    public void OpenPackage(string pkgName, AndroidJavaObject activity = null)
    {
        if (null == activity)
        {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
        using (AndroidJavaObject packmag = activity.Call<AndroidJavaObject>("getPackageManager"))
        {
            using (AndroidJavaObject intent = packmag.Call<AndroidJavaObject>("getLaunchIntentForPackage", pkgName))
            {
                if (null != intent)
                {
                    activity.Call("startActivity", intent);
                }
                else
                {
                    Debug.Log("未安装此软件：" + pkgName);
                }
            }
        }
    }

    /// <summary>
    /// Asks the host platform to quit by message; this method does not exit the app itself.
    /// </summary>
    public void Quit()
    {
        Native.Modules.MsgCom.PlatformMsgCom.SendMsgToPlatform("Quit", "");
    }
}
