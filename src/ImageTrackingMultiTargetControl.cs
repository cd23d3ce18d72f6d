/*
 * Builds EasyAR image targets from a JSON setting and shows their content one group at a time.
 * Awake calls CreateTargets, which loads the setting through LoadSetting and starts WaitSetting.
 * That coroutine waits until _setting is set, then calls CreateGroupTargets for each group. Each
 * group becomes an inactive GameObject holding one ImageTargetController per file path. Each
 * distinct prefab is loaded once through Addressables into a hidden ARRecogNode, which the
 * controllers' found and lost events notify. OnChooseGroup and OnChooseAllGroup switch which
 * groups are active, and ReBuild recreates them from the cached setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using easyar;
using UnityEngine;
using ImageTargetController = easyar.ImageTargetController;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class ImageTrackingMultiTargetControl : MonoBehaviour
{
    public Camera arCamera;

    public ARSession Session;
    private ImageTrackerFrameFilter imageTracker;
    private VideoCameraDevice cameraDevice;

    public TextAsset jsonTextAsset;
    public string    jsonPath;
    public bool useTextAsset = true;
    public bool useBundle = true;
    public string bundleName = "ArConfig";

    private ImageJson _setting;

    /// <summary>
    /// Records whether each created controller's target has loaded successfully; the TargetLoad and
    /// TargetUnload handlers maintain the flag.
    /// </summary>
    private Dictionary<ImageTargetController, bool> imageTargetControllers =
        new Dictionary<ImageTargetController, bool>();
    /// <summary>
    /// Maps a group id to the parent object of that group's target nodes. Having an entry means
    /// CreateGroupTargets has already built that group.
    /// </summary>
    private Dictionary<int, GameObject> _groups =
        new Dictionary<int, GameObject>();

    /// <summary>
    /// Maps a prefab name to its ARRecogNode. A null value means the Addressables load has started
    /// but not yet finished, which prevents a second load of the same prefab.
    /// </summary>
    private Dictionary<string, ARRecogNode> _recogNodes =
        new Dictionary<string, ARRecogNode>();

    public ImageJson Setting
    {
        get { return _setting; }
    }

    /// <summary>
    /// The group object most recently activated, which the next OnChooseGroup deactivates.
    /// </summary>
    private GameObject _lastGroup = null;

    /// <summary>
    /// WaitSetting sets this after all groups are built; while it is true, later WaitSetting runs
    /// do nothing.
    /// </summary>
    public bool CreateDone;

    /// <summary>
    /// There is no await inside, so this runs to the end synchronously, and cameraDevice is already
    /// set when OnEnable first runs.
    /// </summary>
    async void Awake()
    {
        CreateDone = false;

        imageTracker = Session.GetComponentInChildren<ImageTrackerFrameFilter>();
        cameraDevice = Session.GetComponentInChildren<VideoCameraDevice>();

        
        imageTargetControllers =
            new Dictionary<ImageTargetController, bool>();
        _recogNodes = new Dictionary<string, ARRecogNode>();
        _groups = new Dictionary<int, GameObject>();


        CreateTargets();
    }


    /// <summary>
    /// Destroys each group object that CreateGroupTargets built, together with its target nodes.
    /// </summary>
    private void OnDestroy()
    {
        if (imageTargetControllers != null) imageTargetControllers.Clear();
        if (_groups != null)
        {
            foreach (var pair in _groups)
            {
                var node = pair.Value;
                if (node != null)
                {
                    Destroy(node);
                }
            }
        }
    }

    /// <summary>
    /// Loads the setting only once and returns early while _setting is set. It reads from the
    /// Addressables asset bundleName when useBundle is set, otherwise from jsonTextAsset when
    /// useTextAsset is set, otherwise from the file jsonPath. On failure _setting stays null and an
    /// error is logged.
    /// </summary>
    public void LoadSetting()
    {
        if (_setting != null)
            return;
        ImageJson imageJosn = null;
        if (useBundle)
        {
            // The method returns right after subscribing. _setting is assigned only in the
            // Completed callback, which is why CreateTargets waits for it in WaitSetting rather
            // than reading it directly.
            AsyncOperationHandle<TextAsset> op = Addressables.LoadAssetAsync<TextAsset>(bundleName);
            op.Completed += (handle) =>
            {
                try
                {
                    if (op.Status == AsyncOperationStatus.Succeeded)
                    {
                        var jsonText = op.Result.text;
                        imageJosn = JsonUtility.FromJson<ImageJson>(jsonText);
                        if (imageJosn == null)
                        {
                            Debug.LogError("加载ar配置文件失败");
                            return;
                        }

                        _setting = imageJosn;
                    }
                    else
                    {
                        Debug.LogError("remote加载ar配置文件失败");
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex);
                    throw;
                }

                Addressables.Release(op);
               
            };
            return;
        }

        // When useTextAsset is set but jsonTextAsset is null, imageJosn stays null and the error
        // below is logged.
        if (useTextAsset)
        {
            if (jsonTextAsset != null)
            {
                var jsonText = jsonTextAsset.text;
                try
                {
                    imageJosn = JsonUtility.FromJson<ImageJson>(jsonText);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex);
                    throw;
                }
            }
        }
        else
        {
            // The persistentDataPath copy takes priority. If it is absent, the file is read from
            // streamingAssetsPath and written into persistentDataPath, so later runs read that
            // copy instead.
            string file = Path.Combine(Application.persistentDataPath,jsonPath);
              
            string fileStreamingPath = Path.Combine (Application.streamingAssetsPath,jsonPath);
            string jsonText = file;
            if (File.Exists(file)) {
                jsonText = File.ReadAllText(file);
            }
            else {
                jsonText = File.ReadAllText(fileStreamingPath);
                File.WriteAllText(Path.Combine(Application.persistentDataPath,jsonPath), jsonText);
            }

            // 反序列化
            imageJosn = JsonUtility.FromJson<ImageJson>(jsonText);
        }

        if (imageJosn == null)
        {
            Debug.LogError("加载ar配置文件失败");
            return;
        }

        _setting = imageJosn;
    }

    /// <summary>
    /// Called from Awake, ReBuild and OnChooseAllGroup; each call starts another WaitSetting, which
    /// does nothing once CreateDone is true.
    /// </summary>
    private void CreateTargets()
    {
        if (_setting == null)
        {
            LoadSetting();
        }

        StartCoroutine(WaitSetting());
    }

    /// <summary>
    /// totalLoad counts target file paths and loadedCount counts TargetLoad events; both appear
    /// only in log output.
    /// </summary>
    int totalLoad = 0;
    int loadedCount = 0;
 
    /// <summary>
    /// For example, one group whose images hold 2 and 3 paths adds 5 to totalLoad, and
    /// CreateGroupTargets later makes 5 controllers for it.
    /// </summary>
    IEnumerator WaitSetting()
    {
        if (!CreateDone)
        {
            yield return new WaitUntil(() => _setting != null);

            for (int i = 0; i < _setting.groups.Length; i++)
            {
                ImageFileGroup group = _setting.groups[i];
                for (int j = 0; j < group.images.Length; j++)
                {
                    totalLoad += group.images[j].fullPath.Length;
                }

                CreateGroupTargets(i);
            }

            Debug.Log("totalLoad " + totalLoad);
            CreateDone = true;
        }
    }


    /// <summary>
    /// Takes a position in _setting.groups, not a group id. It does nothing if that group's id is
    /// already in _groups, so callers may repeat it. The group object starts inactive and its
    /// controllers stay inactive until the group is chosen.
    /// </summary>
    private void CreateGroupTargets(int index)
    {
        ImageFileGroup group = _setting.groups[index];
        GameObject groupGO = null;
        if (!_groups.ContainsKey(group.id))
        {
            groupGO = new GameObject("group_" + group.id);
            groupGO.transform.SetParent(this.transform);
            _groups.Add(group.id, groupGO);
            groupGO.SetActive(false);

            for (int i = 0; i < group.images.Length; i++)
            {
                ImageFile image = group.images[i];
                for (int j = 0; j < image.fullPath.Length; j++)
                {
                    string path = image.fullPath[j];
                    // One node is made per path, so an image with three paths gets three
                    // controllers sharing the same name and prefab.
                    var controller = CreateTargetNode("ImageTarget-" + image.name,
                                                      groupGO.transform);
                    controller.Tracker = imageTracker;
                    controller.SourceType =
                        ImageTargetController.DataSource.TargetDataFile;
                    controller.TargetDataFileSource.PathType =
                        PathType.Absolute;

                    // pathType picks the base folder, and the result is used as an absolute path.
                    // Path.Combine may join with a backslash, so backslashes are replaced to give
                    // one separator style.
                    string basePath = image.pathType == ImageFile.PathType.StreamingAssets
                                          ? Application.streamingAssetsPath
                                          : Application.persistentDataPath;
                    controller.TargetDataFileSource.Path =
                        Path.Combine(basePath, path)
                            .Replace("\\", "/");

                    controller.ImageFileSource.Path = Path
                       .Combine(basePath, path)
                       .Replace("\\", "/");

                    // The prefab name stored here is the key the TargetFound and TargetLost
                    // handlers use to look up _recogNodes.
                    controller.ImageFileSource.Name = image.prefab;
                    controller.ImageFileSource.Scale = image.scale;

                    if (!string.IsNullOrEmpty(image.prefab))
                    {
                        var nodKey = image.prefab;
                        if (!_recogNodes.ContainsKey(nodKey))
                        {
                            // Reserving the key with null before the load starts makes later
                            // images with the same prefab skip loading it again.
                            _recogNodes.Add(nodKey, null);
                            AsyncOperationHandle<GameObject> op = Addressables.LoadAssetAsync<GameObject>(image.prefab);
                            op.Completed +=
                                (AsyncOperationHandle<GameObject> handle) =>
                                {
                                    if (op.Status ==
                                        AsyncOperationStatus.Succeeded)
                                    {
                                        // The instance is parented to this object, not to the
                                        // group, so one node serves every group that uses the
                                        // prefab.
                                        var go = Instantiate(
                                            handle.Result,
                                            this.transform);
                                        if (go != null)
                                        {
                                            ARRecogNode recogNode =
                                                go.GetComponent<ARRecogNode>();
                                            if (recogNode == null)
                                            {
                                                recogNode = go.AddComponent<ARRecogNode>();
                                            }

                                            // Keeps the first instance stored for a key and
                                            // destroys any later one.
                                            if (!_recogNodes.ContainsKey(
                                                nodKey))
                                            {
                                                _recogNodes.Add(nodKey, recogNode);
                                                go.SetActive(false);
                                            }
                                            else
                                            {
                                                if (_recogNodes[nodKey] ==
                                                    null)
                                                {
                                                    _recogNodes[nodKey] = recogNode;
                                                    go.SetActive(false);
                                                }
                                                else
                                                {
                                                    Destroy(go);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // On a failed load the key stays null, so events for this
                                        // prefab never reach content and the load is not started
                                        // again.
                                        throw op.OperationException;
                                    }
                                };
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Creates a named GameObject under parent with an ImageTargetController. It hooks up the
    /// controller's events and records the controller as not yet loaded.
    /// </summary>
    private ImageTargetController CreateTargetNode(string targetName,
                                                   Transform parent = null)
    {
        GameObject imageTargetNode = new GameObject(targetName);
        imageTargetNode.transform.SetParent(parent);
        var controller = imageTargetNode.AddComponent<ImageTargetController>();
        AddTargetControllerEvents(controller);
        // With None, the controller does not switch its own object's active state on tracking
        // changes; the group's activation decides it.
        controller.ActiveControl =
            TargetController.ActiveControlStrategy.None;
        imageTargetControllers.Add(controller, false);
        return controller;
    }

    private void AddTargetControllerEvents(ImageTargetController controller)
    {
        if (!controller)
        {
            return;
        }
        controller.TargetFound += () =>
        {
            string k = controller.ImageFileSource.Name;
            // Only controllers in an active group fire content events, and only once their
            // prefab has loaded.
            if (controller.isActiveAndEnabled && _recogNodes.ContainsKey(k) && _recogNodes[k] != null)
            {
                _recogNodes[k].TargetFound.Invoke();
            }

            Debug.LogFormat("Found target {{id = {0}, name = {1}}}",
                            controller.Target.runtimeID(),
                            controller.Target.name());
        };
        controller.TargetLost += () =>
        {
            string k = controller.ImageFileSource.Name;
            if (controller.isActiveAndEnabled && _recogNodes.ContainsKey(k) && _recogNodes[k] != null)
            {
                _recogNodes[k].TargetLost.Invoke();
            }

            Debug.LogFormat("Lost target {{id = {0}, name = {1}}}",
                            controller.Target.runtimeID(),
                            controller.Target.name());
        };
        controller.TargetLoad += (target, status) =>
        {
            if (imageTargetControllers.ContainsKey(controller))
            {
                // The flag becomes true once any load succeeds and stays true after a later failed
                // load. For example, false then status true gives true; true then status false
                // still gives true.
                imageTargetControllers[controller] = status ||
                                                     imageTargetControllers[
                                                         controller];
            }

            Debug.LogFormat("Load target {{id = {0}, name = {1}, size = {2}}} into {3} => {4}",
                            target.runtimeID(), target.name(),
                            controller.Size,
                            controller.Tracker.name, status);

            // Counts every load event, failed ones included.
            loadedCount++;
            Debug.Log(string.Format("Loaded Count {0}/{1}",loadedCount,totalLoad));
        };

        controller.TargetUnload += (target, status) =>
        {
            if (imageTargetControllers.ContainsKey(controller))
            {
                // A successful unload clears the flag, while a failed one keeps its current value.
                // For example, true then status true gives false.
                imageTargetControllers[controller] = !status &&
                                                     imageTargetControllers[
                                                         controller];
            }

            Debug.LogFormat(
                "Unload target {{id = {0}, name = {1}}} => {2}",
                target.runtimeID(), target.name(), status);
        };
    }

    /// <summary>
    /// Rebuilds the groups from the cached _setting, so LoadSetting returns at once. _recogNodes is
    /// kept, so prefab instances already loaded are reused by the new controllers.
    /// </summary>
    public void ReBuild()
    {
        foreach (var pair in _groups)
        {
            var node = pair.Value;
            Destroy(node);
        }

        imageTargetControllers.Clear();
        _groups.Clear();
        // Cleared so WaitSetting creates the groups again.
        CreateDone = false;
        CreateTargets();
    }

    /// <summary>
    /// Opens the camera on every enable, paired with Close in OnDisable.
    /// </summary>
    private void OnEnable()
    {
        if (cameraDevice != null)
        {
            cameraDevice.Open();
        }
    }

    /// <summary>
    /// True only for group ids that CreateGroupTargets has built.
    /// </summary>
    public bool HasGroup(int group)
    {
        if (_groups == null)
        {
            return false;
        }

        return _groups.ContainsKey(group);
    }

    private bool _allOpened;

    /// <summary>
    /// Takes a group id. It builds the group if needed and hides the previous group, or all groups
    /// after OnChooseAllGroup. It then activates the chosen group and remembers it as _lastGroup.
    /// An id with no built group is only logged.
    /// </summary>
    public void OnChooseGroup(int group)
    {
        Debug.Log("group " + group);
        // CreateGroupTargets takes the group's position in _setting.groups; an unknown id creates
        // nothing.
        int index = Array.FindIndex(_setting.groups, g => g.id == group);
        if (index >= 0)
        {
            CreateGroupTargets(index);
        }
        if (_groups == null)
        {
            return;
        }

        if (_groups.ContainsKey(group))
        {
            if (_lastGroup != null)
            {
                _lastGroup.SetActive(false);
            }

            // After OnChooseAllGroup every group is active but _lastGroup holds only one of them,
            // so all groups are hidden here first.
            if (_allOpened)
            {
                for (int i = 0; i < _setting.groups.Length; i++)
                {
                    GameObject go = _groups[_setting.groups[i].id];
                    if (go != null)
                    {
                        go.SetActive(false);
                    }
                }

                _allOpened = false;
            }

            Debug.Log("enter group " + group);
            GameObject gameObj = _groups[group];
            if (gameObj != null)
            {
                gameObj.SetActive(true);
                _lastGroup = gameObj;
            }
        }
        else
        {
            Debug.Log("该展项还未开放");
        }
    }

    /// <summary>
    /// Activates every group and sets _allOpened so the next OnChooseGroup hides them all.
    /// _lastGroup ends as the last group in _setting order.
    /// </summary>
    public void OnChooseAllGroup()
    {
        Debug.Log("OnChooseAllGroup");
        // If CreateDone is already true, the coroutine this starts does nothing.
        CreateTargets();

        if (_groups == null)
        {
            return;
        }

        // _groups is keyed by group id.
        for (int i = 0; i < _setting.groups.Length; i++)
        {
            GameObject go = _groups[_setting.groups[i].id];
            if (go != null)
            {
                go.SetActive(true);
                _lastGroup = go;
            }
        }

        _allOpened = true;
    }

    /// <summary>
    /// Hides every group and closes the camera. Groups stay hidden after re-enabling until one is
    /// chosen again.
    /// </summary>
    private void OnDisable()
    {
        if (_groups == null)
        {
            return;
        }

        foreach (var pair in _groups)
        {
            var node = pair.Value;
            if (node != null)
            {
                node.SetActive(false);
            }
        }

        if (cameraDevice != null)
        {
            cameraDevice.Close();
        }
    }
}
