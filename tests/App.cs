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
    /// The tracking groups of the AR rig, by name.
    /// </summary>
    public static Transform Group(int id)
    {
        return GameMain.Instance.transform.Find("ArMode(Clone)/MultiTarget/group_" + id);
    }
}
