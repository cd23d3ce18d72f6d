using UnityEngine;

/// <summary>
/// What a visitor does and sees in the mini games of issue 13: a button pressed, a page shown.
/// </summary>
internal static class I13Visitor
{
    public static void Click(Transform root, string name)
    {
        root.RenvaDexButtonFindChild(name).onClick.Invoke();
        EngineLoop.Step(0.02f);
    }

    public static bool Shown(Transform root, string name)
    {
        return root.RenvaDexFindChild(name).gameObject.activeInHierarchy;
    }

    public static bool TitlePad()
    {
        return Object.FindObjectOfType<MainPad>().TitlePad.activeSelf;
    }
}
