/*
 * Loads sceneToLoad as an addressable scene through the SceneMgr singleton, single or additive, on
 * each enable when loadOnEnable is set, on direct Load calls or after a delay.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    public string sceneToLoad;
    public bool additive = false;

    public bool loadOnEnable = true;

    public void OnEnable()
    {
        if (loadOnEnable)
            Load();
    }

    public void Load()
    {
        var loadMode = additive ? UnityEngine.SceneManagement.LoadSceneMode.Additive : UnityEngine.SceneManagement.LoadSceneMode.Single;
        SingletonMono<SceneMgr>.Instance.LoadAddressableScene(sceneToLoad, loadMode);
    }

    public void LoadDelay(float delay)
    {
        // Invoke finds Load by its name string, so a rename must update the string too; the delay
        // is in seconds.
        Invoke("Load",delay);
    }
}
