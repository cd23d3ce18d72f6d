using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the app as the example does: the boot scene, then the launcher's OpenAr with a key.
/// </summary>
public static class App
{
    public static void Start(string key)
    {
        Host.Register();
        SceneManager.LoadScene("Boot");
        while (!AndroidJavaObject.calls.Any(c => c.args.Contains("OnInit")))
        {
            EngineLoop.Step(1f / 60f);
        }
        Host.Send("OpenAr", key);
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
