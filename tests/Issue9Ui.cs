using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a visitor sees and taps on the canvas of the AR_16, AR_18, AR_24 and AR_28 scenes, by path.
/// </summary>
internal static class Issue9Ui
{
    public static Transform Ui => GameObject.Find("Canvas").transform;

    public static T Get<T>(string path)
    {
        return Ui.Find(path).GetComponent<T>();
    }

    public static bool Shown(string path)
    {
        return Ui.Find(path).gameObject.activeInHierarchy;
    }

    public static void Click(string path)
    {
        Get<Button>(path).onClick.Invoke();
    }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Xunit.Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, was {actual}");
    }
}
