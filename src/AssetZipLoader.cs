/*
 * Runs the startup sequence. After Addressables initializes and its catalogs are refreshed, it
 * compares a saved version string with a remote version text asset. When they differ, it downloads
 * the recognition-image zip, clears the old image folder, unpacks the archive and records the new
 * version. It then loads the audio database asset and the StartScreen and Common labels before
 * handing off to the scene loader. The download and downloadAudio flags and the shared size field
 * drive the progress bar in Update, and Report shows unzip progress, while each stage starts from
 * the previous one's Completed callback or coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Native.Modules.MsgCom;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;
using TMPro;
using UnityEngine.AddressableAssets.ResourceLocators;

public class AssetZipLoader : MonoBehaviour, IProgress<float>
{
   
    private const string ZipAssetAddress = "RecognitionImage";
    private const string ZipMarkAddress = "RecognitionImageVersion";
    
    private const string audioDBAddress = "AudioDB";
    AsyncOperationHandle<TextAsset> _operationHandle;
    AsyncOperationHandle<AudioDateBase> _audioHandle;
    public Slider slider;
    public TextMeshProUGUI percent;
    public TextMeshProUGUI tip;

    public SceneLoader loader;
    
    /// <summary>
    /// Byte count from the latest download-size query, written by both the image and the audio
    /// download, which Update shows in megabytes, e.g. 5,200,000 shows as 5.20M.
    /// </summary>
    long size;
    private bool download;
    bool downloadAudio = false;
    private string _versionFilePath;
    private string _zipFilePath;
    private string _localVer;
    private string _remoteVer;
    public bool hotFix;
    void Awake()
    {
        // Set here, so Start takes the catalog-update path and audio loading runs unless another
        // script clears it before Start.
        hotFix = true;
        _versionFilePath = Path.Combine(Application.persistentDataPath, "RecognitionImageVersion.txt");
        _zipFilePath = Path.Combine(Application.persistentDataPath, "RecognitionImage.zip");
        
        // Messages named OpenAr are routed to OnOpenAr, which stores their parameter in
        // GameMain.PreSetARKey, and the handler is registered between Init and InitFinish.
        PlatformMsgCom.Init();
        PlatformMsgCom.RegisterMsg("OpenAr", OnOpenAr);
        PlatformMsgCom.InitFinish();
    }    
    void OnOpenAr(string param)
    {
        GameMain.PreSetARKey = param;
    }
    IEnumerator Start()
    {
        // The catalog checks and asset loads below need Addressables initialized, so they wait for
        // this handle.
        var initOp = Addressables.InitializeAsync();
        yield return initOp;
        if (!hotFix)
        {
            Start0();
        }
        else
        {
            StartCoroutine(UpdateCatalogs());
        }
    }
    
    
    IEnumerator UpdateCatalogs()
    {
        if(_catalogsToUpdate == null)
        {
            _catalogsToUpdate = new List<string>();
        }
        // The Completed callback fills the list with catalogs that have newer versions, and the
        // count is read only after the yield.
        AsyncOperationHandle<List<string>> checkForUpdateHandle = Addressables.CheckForCatalogUpdates();
        checkForUpdateHandle.Completed += op =>
        {
            _catalogsToUpdate.AddRange(op.Result);
            Debug.Log("_catalogsToUpdate " + _catalogsToUpdate.Count);
        };
        yield return checkForUpdateHandle;

        if (_catalogsToUpdate.Count > 0)
        {
            AsyncOperationHandle<List<IResourceLocator>> updateHandle
                = Addressables.UpdateCatalogs(_catalogsToUpdate);            
            yield return updateHandle;
        }
        // Runs whether or not any catalog needed updating.
        Start0();
    }

    /// <summary>
    /// Removes a folder tree depth first: files are deleted, subfolders recurse, and then the
    /// emptied folder is removed. Any exception is logged and swallowed, so the caller carries on.
    /// </summary>
    public static void DeleteDirectory(string path)
    {
        try
        {
            var dir = new DirectoryInfo(path);
            dir.Attributes = FileAttributes.Normal & FileAttributes.Directory;


            File.SetAttributes(path, FileAttributes.Normal);
            if (Directory.Exists(path))
            {
                foreach (string f in Directory.GetFileSystemEntries(path))
                {
                    if (File.Exists(f))
                    {
                        File.Delete(f);
                    }
                    else
                    {
                        DeleteDirectory(f);
                    }
                }
                Directory.Delete(path);
            }

        }
        catch (Exception ex) // 异常处理
        {
            Debug.Log(ex.Message);
        }
    }
    async void Start0()
    {
        try
        {
            // Both flags start cleared, so Update shows no progress until a load begins.
            downloadAudio = false;
            download = false;
            // With no saved version file the local version stays null, so the images are
            // downloaded and the remote version is saved after them.
            if (File.Exists(_versionFilePath))
            {
                _localVer = File.ReadAllText(_versionFilePath);                
            }
            // The callback on this version text makes the download decision.
            Addressables.LoadAssetAsync<TextAsset>(ZipMarkAddress).Completed += handle =>
            {
                GoDownLoad(handle);
            };
        }
        catch (Exception)
        {
        }
    }
    
    void GoDownLoad(AsyncOperationHandle<TextAsset> markHandle)
    {
        // A version text that fails to load, e.g. offline, reads as the saved one, so the images
        // already unpacked are kept.
        _remoteVer = markHandle.Status == AsyncOperationStatus.Succeeded ? markHandle.Result.text : _localVer;
        // A null local version, with no saved file, never equals a loaded text, so a first run
        // with a reachable version downloads.
        if (_localVer != _remoteVer)
        {
            download = true;
            DownLoad();
        }
        else
        {
            download = false;
            RecogImageFinished();
        }
        // Released only after its text has been copied into _remoteVer.
        Addressables.Release(markHandle);
    }


    private async Task DownLoad()
    {
        // Queried alongside the load only to label the progress text, and the load does not wait
        // for it.
        AsyncOperationHandle<long> sizeAsync=Addressables.GetDownloadSizeAsync(ZipAssetAddress);
        sizeAsync.Completed += handle =>
        {
            size = sizeAsync.Result;
            Addressables.Release(sizeAsync);
        };                
      
        // The archive is stored as a TextAsset, so its raw bytes can be written straight to disk.
        _operationHandle = Addressables.LoadAssetAsync<TextAsset>(ZipAssetAddress);
        _operationHandle.Completed += handle =>
        {
                
            OnDownloaded(handle);
                
        };
    }


    async void OnDownloaded(AsyncOperationHandle<TextAsset> op)
    {
        if (op.IsDone)
        {
            if (op.Status == AsyncOperationStatus.Succeeded)
            {
                var data = op.Result.bytes;

                // Old images are removed before unpacking, so files dropped from the new archive
                // do not linger.
                DeleteDirectory(Application.persistentDataPath+"/RecognitionImage/");

                File.WriteAllBytes(_zipFilePath, data);

                // Passing this routes unzip progress to Report, and the zip file is deleted only
                // after unpacking finishes.
                await ZipHelper.UnZipFiles(_zipFilePath, Application.persistentDataPath + "/", "", this);
                
                if (File.Exists(_zipFilePath))
                {
                    File.Delete(_zipFilePath);
                }

                RecogImageFinished();
            }
            else
            {
                // A failed load keeps the saved images and version, so the next launch downloads
                // again, and the start goes on.
                download = false;
                Addressables.Release(op);
                RecogImageFinished();
            }
        }
    }

    /// <summary>
    /// Reached after a successful unpack, when versions match, or after a failed load. A failed
    /// load clears download first, so the version file is not updated and the next launch
    /// downloads again.
    /// </summary>
    void RecogImageFinished()
    {
        if (download)
        {
            File.WriteAllText(_versionFilePath, _remoteVer);
            download = false;
            Addressables.Release(_operationHandle);
        }

        if (hotFix)
        {
            // The same size field is reused, so the progress label now shows the audio download
            // size.
            AsyncOperationHandle<long> sizeAsync=Addressables.GetDownloadSizeAsync(audioDBAddress);
            sizeAsync.Completed += handle =>
            {
                size = sizeAsync.Result;
                Addressables.Release(sizeAsync);
            };
            
            // Set before the load starts, so Update shows audio progress until the Completed
            // callback clears it.
            downloadAudio = true;
            _audioHandle = Addressables.LoadAssetAsync<AudioDateBase>(audioDBAddress);
            _audioHandle.Completed += handle =>
            {
                downloadAudio = false;
                tip.text = "";
                OnAudioDbDownloaded(handle);
            };
        }
        else
        {
            tip.text = "";
            Next();
        }
    }
    IEnumerator LoadAllAsset()
    {
        tip.text = "正在加载...";
        int loaded = 0;
        List<string> keys=new List<string>()
        {
            "StartScreen",
            "Common"
        };
        var loadWithMultipleKeys = Addressables.LoadAssetsAsync<object>(keys, asset =>
        {
            // Gets called for every loaded asset
            loaded++;
            // Progress assumes 43 assets in total: after 10 assets the bar reads 10 / 43 = 0.2326,
            // shown as 23.26%.
            slider.value = loaded / 43f;
            Debug.Log(asset + "" + slider.value);
            percent.text= string.Format("{0:N2}%", slider.value * 100f);
        }, Addressables.MergeMode.Union); // How to combine Locations found for multiple keys.
        yield return loadWithMultipleKeys;
        // Forced to full after completion, in case fewer than 43 assets arrived.
        slider.value = 1f;
        percent.text= string.Format("{0:N2}%", slider.value * 100f);
        var list = loadWithMultipleKeys.Result;
        Next();
    }   
    
    async void  OnAudioDbDownloaded(AsyncOperationHandle<AudioDateBase> handle)
    {
        // Completion of the audio load starts the label loading, and the handle's result is not
        // used here.
        StartCoroutine(LoadAllAsset());
    }

    void Next()
    {
        loader.Load();
    }

    void Update()
    {
        // download is checked first, so the image handle is queried only while a download is in
        // progress.
        if (download && !_operationHandle.IsDone)
        {
            tip.text = string.Format("正在下载识别图...{0:N2}M", size * 1e-6);
            slider.value = _operationHandle.GetDownloadStatus().Percent;
            percent.text= string.Format("{0:N2}%", slider.value * 100f);
        }

        if (!_audioHandle.IsDone && downloadAudio)
        {
            tip.text = string.Format("正在下载音乐...{0:N2}M", size * 1e-6);
            slider.value = _audioHandle.GetDownloadStatus().Percent;
            percent.text= string.Format("{0:N2}%", slider.value * 100f);
        }
    }

    /// <summary>
    /// IProgress&lt;float&gt; callback used by the unzip, where each report switches the tip to the
    /// unzip text and moves the bar.
    /// </summary>
    public void Report(float value)
    {
        tip.text = "正在解压...";
        slider.value = value;
        percent.text= string.Format("{0:N2}%", slider.value * 100f);
    }
    
    List<string> _catalogsToUpdate = new List<string>();
}
