/*
 * Main UI panel that reacts to app-wide signals. It shows or hides the scan, title and background
 * pads, updates the title text for the chosen AR or game, and loads a per-AR start screen prefab
 * through Addressables. Signals are fetched in Awake, listened to while the panel is enabled, and
 * released on disable. Debug builds also show navigation buttons and a slider that opens any AR
 * entry by index.
 */
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;
using TMPro;
using Supyrb;

public class MainPad : MonoBehaviour
{
    /// <summary>
    /// 扫描界面
    /// </summary>
    public GameObject ScanPad;
    /// <summary>
    /// 选择界面
    /// </summary>
    public GameObject TitlePad;
    /// <summary>
    /// 背景界面
    /// </summary>
    public GameObject BgPad;
    /// <summary>
    /// debug 可用 切换项目
    /// </summary>
    public Button last;
    /// <summary>
    /// debug 可用 切换项目
    /// </summary>
    public Button next;
    /// <summary>
    /// debug 可用 标题
    /// </summary>
    public TextMeshProUGUI Title;
    /// <summary>
    /// debug 可用 tiltles
    /// </summary>
    public string[] titles;
    
    /// <summary>
    /// Cached in Awake, which runs before OnEnable registers listeners on them.
    /// </summary>
    private ARScanSignal _arScanSignal;
    private ChooseArSignal _chooseArSignal;
    private ChooseGameSignal _chooseGameSignal;
    private TitlePadSignal _titlePadSignal;
    private MainBgPadSignal _bgPadSignal;
    private ShowGuideSignal _guideSignal;

    /// <summary>
    /// 启动页
    /// </summary>
    private GameObject StartUpScreen;
    /// <summary>
    /// Handle of the load that produced StartUpScreen, kept so it can be released when the screen
    /// is replaced.
    /// </summary>
    private AsyncOperationHandle<GameObject> _startUpHandle;

    private void Awake()
    {
        _arScanSignal = Signals.Get<ARScanSignal>();
        _chooseArSignal = Signals.Get<ChooseArSignal>();
        _chooseGameSignal = Signals.Get<ChooseGameSignal>();
        _titlePadSignal = Signals.Get<TitlePadSignal>();
        _bgPadSignal = Signals.Get<MainBgPadSignal>();
        _guideSignal = Signals.Get<ShowGuideSignal>();
        last.gameObject.SetActive(Debug.isDebugBuild);
        next.gameObject.SetActive(Debug.isDebugBuild);
        if (!Debug.isDebugBuild)
        {
            // Release builds hide the picker slider, though Start still configures it.
            Slider.gameObject.SetActive(false);
            return;
        }
        Slider.gameObject.SetActive(true);
    }

    public Slider Slider;
    public TextMeshProUGUI number;
    public Button go;

    private void Start()
    {
        // The slider picks an index from 0 to StartUp.Count() - 1; with 5 entries, that is 0 to 4.
        Slider.maxValue = StartUp.Count() - 1;
        Slider.onValueChanged.AddListener(v =>
        {
            number.text = $"{(int) v}";
        });
        Slider.wholeNumbers = true;
        go.onClick.AddListener(() =>
        {
            // The slider holds whole numbers, so the cast loses nothing; StartUp.GetKey maps the
            // index to a key.
            var index = (int) Slider.value;
            Debug.Log($"Choose CurrentArIndex {index}");
            var key = StartUp.GetKey(index);
            SingletonMono<GameMain>.Instance.OnOpenAr(key);
        });
    }


    private void OnEnable()
    {
        RegisterSignals();
    }

    private void OnDisable()
    {
        // Removing the same delegates added in OnEnable keeps a disabled pad from reacting and
        // avoids duplicate listeners after it is re-enabled.
        UnRegisterSignals();
    }

    void RegisterSignals()
    {
        _arScanSignal.AddListener(OnArScan);
        _chooseArSignal.AddListener(OnChooseAr);
        _titlePadSignal.AddListener(OnTitlePad);
        _bgPadSignal.AddListener(OnBgShow);
        _guideSignal.AddListener(OnShowGuide);
        _chooseGameSignal.AddListener(OnChooseGame);
    }

    void UnRegisterSignals()
    {
        _arScanSignal.RemoveListener(OnArScan);
        _chooseArSignal.RemoveListener(OnChooseAr);
        _titlePadSignal.RemoveListener(OnTitlePad);
        _bgPadSignal.RemoveListener(OnBgShow);
        _guideSignal.RemoveListener(OnShowGuide);
        _chooseGameSignal.RemoveListener(OnChooseGame);
    }

    void OnArScan(bool show)
    {
        ScanPad?.SetActive(show);
    }

    void OnBgShow(bool show)
    {
        BgPad?.SetActive(show);
    }

    void OnTitlePad(bool show)
    {
        TitlePad?.SetActive(show);
    }

    void OnShowGuide(bool show)
    {
        if (show)
        {
            // With a negative CurrentArID, a show request loads nothing.
            if (GameMain.CurrentArID >= 0)
            {
                // The address is built from the id, so id 3 loads StartScreen-3; the completion
                // handler runs later, after this method returns.
                Addressables.LoadAssetAsync<GameObject>($"StartScreen-{GameMain.CurrentArID}")
                    .Completed += handle =>
                {
                    if (handle.Status == AsyncOperationStatus.Succeeded)
                    {
                        var prefab = handle.Result;
                        if (prefab != null)
                        {
                            // The previous instance is destroyed so repeated shows do not stack
                            // copies under this panel.
                            if (StartUpScreen != null)
                            {
                                Destroy(StartUpScreen);
                            }
                            // The load of the screen replaced is released with it.
                            if (_startUpHandle.IsValid())
                            {
                                Addressables.Release(_startUpHandle);
                            }
                            _startUpHandle = handle;
                            StartUpScreen = Instantiate(prefab, transform);
                            // As the last sibling, it draws over the panel's other children.
                            StartUpScreen.transform.SetAsLastSibling();
                            StartUpScreen.SetActive(show);
                        }
                    }
                    else
                    {
                        // A failed load is rethrown inside the completion callback, not to
                        // OnShowGuide's caller.
                        throw handle.OperationException;
                    }
                };
            }
        }
        else
        {
            // Hiding only deactivates the instance; both it and its handle are kept for the next
            // show.
            if (StartUpScreen != null)
            {
                StartUpScreen.SetActive(false);
            }
        }
    }


    void OnChooseAr(int index)
    {
        if (index >= 0)
        {
            // index must lie within titles; negative values show the fixed scan title.
            Title.text = titles[index];
        }
        else
        {
            Title.text = "AR扫描";
        }
    }

    void OnChooseGame(int index)
    {
        if (index >= 0)
        {
            // Follows the same title rule as OnChooseAr.
            Title.text = titles[index];
        }
        else
        {
            Title.text = "AR扫描";
        }
    }

    public void BackToMain()
    {
        SingletonMono<GameMain>.Instance.BackHome();
    }

    public void SoundToggle(bool on)
    {
        // Inverted: turning sound on dispatches mute false.
        Signals.Get<MuteMusicSignal>().Dispatch(!on);
    }
}
