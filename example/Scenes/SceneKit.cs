using System;
using System.Linq;
using System.Reflection;
using RenvaDex.Game;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZENRARO;

/// <summary>
/// The small parts the scene builders share: cameras, 3D objects, UI objects, buttons, texts,
/// pages, sound players, end screens, drag pieces and their receivers, marked models.
/// </summary>
public static class SceneKit
{
    /// <summary>
    /// A camera at a position, looking along +z.
    /// </summary>
    public static Camera Camera(string name, Vector3 position = default)
    {
        Camera camera = new GameObject(name).AddComponent<Camera>();
        camera.transform.position = position;
        return camera;
    }

    /// <summary>
    /// The scene's own camera, tagged "MainCamera", at a position, looking along +z: the loading
    /// scene has turned the AR camera off.
    /// </summary>
    public static Camera MainCamera(Vector3 position = default)
    {
        Camera camera = Camera("Main Camera", position);
        camera.tag = "MainCamera";
        return camera;
    }

    /// <summary>
    /// A scene object under parent (none for a root) with these components.
    /// </summary>
    public static GameObject Node(Transform parent, string name, params Type[] components)
    {
        return Node(parent, name, true, components);
    }

    /// <summary>
    /// A scene object under parent (none for a root), shown or hidden, with these components.
    /// </summary>
    public static GameObject Node(Transform parent, string name, bool active, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A 3D object at a local position.
    /// </summary>
    public static Transform Node(Transform parent, string name, Vector3 localPosition)
    {
        Transform node = Node(parent, name).transform;
        node.localPosition = localPosition;
        return node;
    }

    /// <summary>
    /// A 3D object with a component, e.g. a BoxCollider, at a local position.
    /// </summary>
    public static T Part<T>(Transform parent, string name, Vector3 localPosition) where T : Component
    {
        return Node(parent, name, localPosition).gameObject.AddComponent<T>();
    }

    /// <summary>
    /// A blank sprite standing in for the art of this name.
    /// </summary>
    public static Sprite Sprite(string name)
    {
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// A UI object under parent, shown or hidden.
    /// </summary>
    public static GameObject Child(Transform parent, string name, bool active = true)
    {
        GameObject go = Host.Ui<RectTransform>(parent, name).gameObject;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// UI objects name0, name1, … under parent, shown or hidden.
    /// </summary>
    public static GameObject[] Children(Transform parent, string name, int count, bool active = false)
    {
        return Enumerable.Range(0, count).Select(i => Child(parent, name + i, active)).ToArray();
    }

    /// <summary>
    /// Blank UI children named "0", "1", … up to count, so the code's child indices land past them.
    /// </summary>
    public static void Pad(Transform parent, int count)
    {
        for (int i = parent.childCount; i < count; i++)
        {
            Child(parent, i.ToString());
        }
    }

    /// <summary>
    /// An image button under parent, shown or hidden.
    /// </summary>
    public static Button Button(Transform parent, string name, bool active = true)
    {
        Button button = Host.Ui<Image>(parent, name).gameObject.AddComponent<Button>();
        button.gameObject.SetActive(active);
        return button;
    }

    /// <summary>
    /// A text under parent, showing text.
    /// </summary>
    public static TextMeshProUGUI Text(Transform parent, string name, string text = "")
    {
        TextMeshProUGUI label = Host.Ui<TextMeshProUGUI>(parent, name);
        label.text = text;
        return label;
    }

    /// <summary>
    /// A popup: its backdrop Image, child 0 the panel with a text and, at child 1, the close button.
    /// </summary>
    public static RectTransform Popup(Transform parent, string name)
    {
        RectTransform pop = Host.Ui<Image>(parent, name).rectTransform;
        RectTransform panel = Host.Ui<RectTransform>(pop, "panel");
        Host.Ui<TextMeshProUGUI>(panel, "text");
        Button(panel, "close");
        return pop;
    }

    /// <summary>
    /// A page the code shows and hides by name (ShowHide of the Active type), hidden unless shown
    /// is set, with its close button inside when exit names one.
    /// </summary>
    public static ShowHide Page(Transform parent, string name, string exit = null, bool shown = false)
    {
        ShowHide page = Host.Ui<ShowHide>(parent, name);
        page.defaultShow = shown;
        if (exit != null)
        {
            Button(page.transform, exit);
        }
        return page;
    }

    /// <summary>
    /// A button that is also shown and hidden by name, as a page is.
    /// </summary>
    public static Button PageButton(Transform parent, string name)
    {
        return Page(parent, name).gameObject.AddComponent<Button>();
    }

    /// <summary>
    /// The end page of a lesson or mini game with its try-again and home buttons.
    /// </summary>
    public static ShowHide Victory(Transform parent, string name = "GameVictory", string again = "InteractiveEndTryAgain", string home = "ReturnHomePage")
    {
        ShowHide page = Page(parent, name, again);
        Button(page.transform, home);
        return page;
    }

    /// <summary>
    /// The canvas with the game's manager on it, so the manager finds every page below it.
    /// </summary>
    public static T Manager<T>() where T : Component
    {
        return Host.Canvas("Canvas").gameObject.AddComponent<T>();
    }

    /// <summary>
    /// A sound player of the clip key (none until the code sets one) on a track, looping or not.
    /// </summary>
    public static AudioPlayer Player(Transform parent, string name, string key = null, TrackType track = TrackType.Sound, bool loop = false)
    {
        AudioPlayer player = Host.Ui<AudioPlayer>(parent, name);
        player.audioKey = key;
        player.trackType = track;
        player.loop = loop;
        return player;
    }

    /// <summary>
    /// The controller: cues on audioPlayer1, scene sounds on channel 0 of the sfx track.
    /// </summary>
    public static T Contro<T>(Transform canvas) where T : ControParent
    {
        T contro = Host.Ui<T>(canvas, typeof(T).Name);
        contro.audioPlayer1 = Player(contro.transform, "audioPlayer1");
        contro.audioPlayer2 = Player(contro.transform, "audioPlayer2", null, TrackType.Sfx);
        contro.audioPlayer2.channel = 0;
        return contro;
    }

    /// <summary>
    /// ZENRARO's end screen, which Game_End.Instance.Open shows: a backdrop image, its two sound
    /// players and its home and again buttons.
    /// </summary>
    public static Game_End End(Transform canvas)
    {
        Game_End end = Host.Ui<Image>(canvas, "Game_End").gameObject.AddComponent<Game_End>();
        end.ap1 = Player(end.transform, "ap1");
        end.ap2 = Player(end.transform, "ap2");
        end.backMainPage = Button(end.transform, "backMainPage");
        end.againBtn = Button(end.transform, "againBtn");
        return end;
    }

    /// <summary>
    /// Where a screen point lies under a parent at the centre of a screen overlay canvas.
    /// </summary>
    public static Vector2 OnScreen(float x, float y)
    {
        return new Vector2(x - Screen.width / 2f, y - Screen.height / 2f);
    }

    /// <summary>
    /// A receiver at a canvas point that takes the pieces of these ids.
    /// </summary>
    public static MoveToRectReceiver Receiver(Transform parent, string name, Vector2 at, params int[] ids)
    {
        MoveToRectReceiver receiver = Host.Ui<MoveToRectReceiver>(parent, name);
        receiver.transform.localPosition = at;
        receiver.receiveIds = ids;
        return receiver;
    }

    /// <summary>
    /// A piece at a canvas point, dragged onto one of the targets.
    /// </summary>
    public static MoveToRect Piece(Transform parent, string name, Vector2 at, int id, params MoveToRectReceiver[] targets)
    {
        MoveToRect piece = Host.Ui<MoveToRect>(parent, name);
        piece.transform.localPosition = at;
        piece.uniqueId = id;
        piece.TargetRects = targets;
        return piece;
    }

    /// <summary>
    /// A piece dragged from one canvas point onto a receiver of its own at another.
    /// </summary>
    public static MoveToRect Piece(Transform parent, string name, Vector2 from, Vector2 to, int id = 0)
    {
        return Piece(parent, name, from, id, Receiver(parent, name + "Target", to, id));
    }

    /// <summary>
    /// A 3D object registered as marker (group, index), and a UI element synced with it by camera.
    /// </summary>
    public static ObjectMarkerUISync Marked(Transform canvas, string name, GameObject model, int group, int index, Camera camera)
    {
        ObjectMarker marker = model.AddComponent<ObjectMarker>();
        marker.group = group;
        marker.index = index;
        ObjectMarkerUISync sync = Host.Ui<ObjectMarkerUISync>(canvas, name);
        sync.group = group;
        sync.index = index;
        sync.worldCamera = camera;
        sync.rectTransform = (RectTransform)canvas;
        return sync;
    }

    /// <summary>
    /// A model in front of the camera, marked in a group, and the UI whose drag turns it.
    /// </summary>
    public static ObjectMarkerUISync Turner(RectTransform canvas, string name, GameObject model, int group, Camera camera)
    {
        ObjectMarkerUISync sync = Marked(canvas, name, model, group, 0, camera);
        sync.supportRotate = true;
        model.transform.position = new Vector3(0f, 0f, 10f);
        return sync;
    }

    /// <summary>
    /// Adds an EventTrigger entry calling action, as a scene's inspector does.
    /// </summary>
    public static void On(GameObject go, EventTriggerType type, UnityAction action)
    {
        GameUtility.OnEventTrigger(go, type, data => action());
    }

    /// <summary>
    /// Sets a private serialized field, as the inspector does.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }
}
