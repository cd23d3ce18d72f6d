using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

/// <summary>
/// Small parts the scenes of AR_16, AR_18, AR_24 and AR_28 share.
/// </summary>
public static class Issue9Kit
{
    /// <summary>
    /// A plain UI rectangle.
    /// </summary>
    public static RectTransform Rect(Transform parent, string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return (RectTransform)go.transform;
    }

    /// <summary>
    /// Blank UI children named "0", "1", … up to count, so the code's child indices land past them.
    /// </summary>
    public static void Pad(Transform parent, int count)
    {
        for (int i = parent.childCount; i < count; i++)
        {
            Rect(parent, i.ToString());
        }
    }

    /// <summary>
    /// A 3D object at a local position.
    /// </summary>
    public static Transform Thing(Transform parent, string name, Vector3 at)
    {
        var t = new GameObject(name).transform;
        t.SetParent(parent, false);
        t.localPosition = at;
        return t;
    }

    /// <summary>
    /// The scene's own camera at the origin, looking along z: the loading scene has turned the AR
    /// camera off.
    /// </summary>
    public static Camera Cam()
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        return camera;
    }

    /// <summary>
    /// Sets a private serialized field, as the inspector does.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

    /// <summary>
    /// A blank sprite by name.
    /// </summary>
    public static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(2, 2), new UnityEngine.Rect(0, 0, 2, 2), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    public static AudioPlayer Audio(Transform parent, string name)
    {
        var player = new GameObject(name).AddComponent<AudioPlayer>();
        player.transform.SetParent(parent, false);
        return player;
    }

    /// <summary>
    /// The end screen ZENRARO/Game_End with its sounds and home/again buttons.
    /// </summary>
    public static Game_End End(Transform canvas)
    {
        Game_End end = Host.Ui<Image>(canvas, "Game_End").gameObject.AddComponent<Game_End>();
        end.ap1 = Audio(end.transform, "ap1");
        end.ap2 = Audio(end.transform, "ap2");
        end.backMainPage = Host.Ui<Button>(end.transform, "backMainPage");
        end.againBtn = Host.Ui<Button>(end.transform, "againBtn");
        return end;
    }
}
