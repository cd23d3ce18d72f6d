/*
 * Sends every scene change through a fixed loading scene. The requested name is stored in
 * nextScene, all audio in the SimpleAudioMgr singleton is stopped, and the scene named by
 * LoadingScene is loaded instead, either through Addressables or through the built-in
 * SceneManager. Scene events are subscribed once at singleton init, and their handlers are empty.
 */
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using Supyrb;

public class SceneMgr : SingletonMono<SceneMgr>
{
    public string nextScene;
    public static string LoadingScene = "Loading";
    
    private AsyncOperationHandle<SceneInstance> handle;
    private bool unload;

    public override void OnSingletonInit()
    {
        base.OnSingletonInit();
        
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnLoaded;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
    }

    public AsyncOperationHandle<SceneInstance> LoadAddressableScene(string scene, LoadSceneMode mode = LoadSceneMode.Single)
    {
        nextScene = scene;
        SimpleAudioMgr.Instance.StopAll();
        
        // This local handle hides the field; the field is set only when the load succeeds, in
        // SceneLoadCompleted.
        AsyncOperationHandle<SceneInstance> handle = Addressables.LoadSceneAsync(LoadingScene, mode);
        handle.Completed += SceneLoadCompleted;

        return handle;
    }
    
    private void SceneLoadCompleted(AsyncOperationHandle<SceneInstance> op)
    {
        if (op.Status == AsyncOperationStatus.Succeeded)
        {
            handle = op;
        }
    }

    private void OnActiveSceneChanged(Scene previous, Scene next)
    {
    }

    private void OnSceneUnLoaded(Scene scene)
    {
        
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        
    }

    public void LoadScene(string scene, LoadSceneMode mode = LoadSceneMode.Single)
    {
        nextScene = scene;
        SimpleAudioMgr.Instance.StopAll();
        SceneManager.LoadScene(LoadingScene, mode);
    }
}
