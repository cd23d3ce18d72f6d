using UnityEngine;

/// <summary>
/// Starts the app as the example does: the boot scene, then the launcher's OpenAr with a key.
/// </summary>
public static class App
{
    public static void Start(string key)
    {
        Host.Start(key);
        EngineLoop.Run(3f);
    }

    /// <summary>
    /// Starts the app on an exhibit and shows the camera its picture, so its scene opens.
    /// </summary>
    public static void Open(int id)
    {
        Start("AR_" + id);
        Host.ShowPicture(id);
        EngineLoop.Run(3f);
    }

    /// <summary>
    /// Starts the app and opens a game's scene as the app does, through SceneMgr and Loading.
    /// </summary>
    public static void OpenGame(string scene)
    {
        Start("AR_3");
        SceneMgr.Instance.LoadAddressableScene(scene, UnityEngine.SceneManagement.LoadSceneMode.Single);
        EngineLoop.Run(3f);
    }

    /// <summary>
    /// The tracking groups of the AR rig, by name.
    /// </summary>
    public static Transform Group(int id)
    {
        return GameMain.Instance.transform.Find("ArMode(Clone)/MultiTarget/group_" + id);
    }
}
