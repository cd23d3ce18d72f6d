using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small makers shared by the scenes of the AR_4, AR_5, AR_8 and AR_13 exhibits.
/// </summary>
public static class I10aKit
{
    /// <summary>
    /// A UI object under parent, active or not.
    /// </summary>
    public static GameObject Ui(Transform parent, string name, bool active = true)
    {
        GameObject go = Host.Ui<RectTransform>(parent, name).gameObject;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A scene object under parent (none for a root), active or not.
    /// </summary>
    public static GameObject Thing(Transform parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static Button Btn(Transform parent, string name)
    {
        return Host.Ui<Button>(parent, name);
    }

    public static TextMeshProUGUI Text(Transform parent, string name)
    {
        return Host.Ui<TextMeshProUGUI>(parent, name);
    }

    /// <summary>
    /// The scene's camera at a position, looking along +z.
    /// </summary>
    public static Camera Cam(string name, Vector3 position)
    {
        Camera cam = new GameObject(name).AddComponent<Camera>();
        cam.transform.position = position;
        return cam;
    }

    /// <summary>
    /// A blank sprite of that name.
    /// </summary>
    public static Sprite Sprite(string name)
    {
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), Vector2.one / 2);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// A piece dragged from one canvas point onto a receiver of its own at another.
    /// </summary>
    public static MoveToRect Drag(Transform parent, string name, Vector2 from, Vector2 to, int id = 0)
    {
        return Piece(parent, name, from, id, Receiver(parent, name + "Target", to, id));
    }

    public static MoveToRectReceiver Receiver(Transform parent, string name, Vector2 at, params int[] ids)
    {
        MoveToRectReceiver receiver = Host.Ui<MoveToRectReceiver>(parent, name);
        receiver.transform.localPosition = at;
        receiver.receiveIds = ids;
        return receiver;
    }

    public static MoveToRect Piece(Transform parent, string name, Vector2 at, int id, params MoveToRectReceiver[] targets)
    {
        MoveToRect piece = Host.Ui<MoveToRect>(parent, name);
        piece.transform.localPosition = at;
        piece.uniqueId = id;
        piece.TargetRects = targets;
        return piece;
    }

    /// <summary>
    /// A 3D object registered as marker (group, index), and a UI element synced with it by camera.
    /// </summary>
    public static ObjectMarkerUISync Marked(Transform canvas, string name, GameObject model, int group, int index, Camera cam)
    {
        ObjectMarker marker = model.AddComponent<ObjectMarker>();
        marker.group = group;
        marker.index = index;
        ObjectMarkerUISync sync = Host.Ui<ObjectMarkerUISync>(canvas, name);
        sync.group = group;
        sync.index = index;
        sync.worldCamera = cam;
        sync.rectTransform = (RectTransform)canvas;
        return sync;
    }
}
