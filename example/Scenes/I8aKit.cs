using UnityEngine;
using UnityEngine.UI;
using ZENRARO;

/// <summary>
/// Small parts shared by the AR_3, AR_6 and AR_7 scenes: the camera, 3D nodes, blank sprites and
/// the end screen.
/// </summary>
public static class I8aKit
{
    /// <summary>
    /// The scene's camera, tagged "MainCamera", looking along +z from position.
    /// </summary>
    public static Camera MainCamera(Vector3 position)
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.transform.position = position;
        return camera;
    }

    /// <summary>
    /// A 3D child at a local position.
    /// </summary>
    public static Transform Node(Transform parent, string name, Vector3 localPosition)
    {
        Transform node = new GameObject(name).transform;
        node.SetParent(parent, false);
        node.localPosition = localPosition;
        return node;
    }

    /// <summary>
    /// A 3D child with a component, e.g. a BoxCollider.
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
    /// The end screen ZENRARO/Game_End with its sounds and its home and again buttons.
    /// </summary>
    public static Game_End GameEnd(Transform canvas)
    {
        Game_End end = Host.Ui<Image>(canvas, "Game_End").gameObject.AddComponent<Game_End>();
        end.ap1 = end.gameObject.AddComponent<AudioPlayer>();
        end.ap2 = end.gameObject.AddComponent<AudioPlayer>();
        end.backMainPage = Host.Ui<Button>(end.transform, "BackMainPage");
        end.againBtn = Host.Ui<Button>(end.transform, "Again");
        return end;
    }
}
