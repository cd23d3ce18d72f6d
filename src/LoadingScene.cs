/*
 * A loading screen that, once enabled, loads SceneMgr's nextScene additively through Addressables
 * and mirrors the progress on a slider and a percentage label. When the load completes, it makes
 * the new scene active and unloads the loading scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public Slider slider;
    public TextMeshProUGUI percent;

    private AsyncOperationHandle<SceneInstance> _operationHandle;

    private bool loading = false;
    void OnEnable()
    {
        // Keeps Update from reading the handle until a load has started.
        loading = false;
        StartCoroutine(ChangeScene(SingletonMono<SceneMgr>.Instance.nextScene, LoadSceneMode.Additive));
    }

    IEnumerator ChangeScene(string sceneName,LoadSceneMode mode)
    {
        yield return new WaitForSeconds(0.1f);
        _operationHandle = Addressables.LoadSceneAsync(sceneName, mode, true, 100);
        _operationHandle.Completed += Completed;
        loading = true;
        yield return null;
    }
    private void Completed(AsyncOperationHandle<SceneInstance> handle)
    {
        slider.value = 1;
        // N2 gives two decimals, so a full load shows as 100.00%.
        percent.text = $"{slider.value * 100:N2}%";
        handle.Result.ActivateAsync();
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(SingletonMono<SceneMgr>.Instance.nextScene));
        SceneManager.UnloadSceneAsync(SceneMgr.LoadingScene);
    }

    private void Update()
    {
        if(loading && !_operationHandle.IsDone)
        {
            // PercentComplete runs from 0 to 1, so a value of 0.5 shows as 50.00%.
            slider.value = _operationHandle.PercentComplete;
            percent.text = $"{slider.value * 100:N2}%";
        }
    }
}
