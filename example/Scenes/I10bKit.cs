using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small builders shared by the scenes of AR_17, AR_25 and AR_31.
/// </summary>
public static class I10bKit
{
    /// <summary>
    /// A child object, shown or hidden.
    /// </summary>
    public static GameObject Go(Transform parent, string name, bool active = true)
    {
        GameObject go = Host.Ui<RectTransform>(parent, name).gameObject;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Children name0, name1, …, shown or hidden.
    /// </summary>
    public static GameObject[] Gos(Transform parent, string name, int count, bool active = false)
    {
        return Enumerable.Range(0, count).Select(i => Go(parent, name + i, active)).ToArray();
    }

    public static Button Btn(Transform parent, string name, bool active = true)
    {
        Button button = Host.Ui<Button>(parent, name);
        button.gameObject.SetActive(active);
        return button;
    }

    /// <summary>
    /// A UI element at a screen point, under a parent at the centre of a screen overlay canvas.
    /// </summary>
    public static T At<T>(Transform parent, string name, float x, float y) where T : Component
    {
        T component = Host.Ui<T>(parent, name);
        component.transform.localPosition = new Vector3(x - Screen.width / 2f, y - Screen.height / 2f, 0f);
        return component;
    }

    /// <summary>
    /// A piece dragged onto the receiver that takes its id.
    /// </summary>
    public static MoveToRect Piece(Transform parent, string name, int id, float x, float y, params MoveToRectReceiver[] targets)
    {
        MoveToRect piece = At<MoveToRect>(parent, name, x, y);
        piece.uniqueId = id;
        piece.TargetRects = targets;
        return piece;
    }

    public static MoveToRectReceiver Slot(Transform parent, string name, int id, float x, float y, bool active = true)
    {
        MoveToRectReceiver slot = At<MoveToRectReceiver>(parent, name, x, y);
        slot.receiveIds = new[] { id };
        slot.gameObject.SetActive(active);
        return slot;
    }

    /// <summary>
    /// A model in front of the camera, marked in a group, and the UI whose drag turns it.
    /// </summary>
    public static ObjectMarkerUISync Turner(RectTransform canvas, string name, GameObject model, int group, Camera camera)
    {
        model.AddComponent<ObjectMarker>().group = group;
        model.transform.position = new Vector3(0f, 0f, 10f);
        ObjectMarkerUISync sync = Host.Ui<ObjectMarkerUISync>(canvas, name);
        sync.group = group;
        sync.supportRotate = true;
        sync.rectTransform = canvas;
        sync.worldCamera = camera;
        return sync;
    }

    public static Sprite Sprite(string name)
    {
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        sprite.name = name;
        return sprite;
    }
}
