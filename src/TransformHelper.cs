using RenvaDex.Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Finds a descendant by name at any depth, inactive ones included (null when there is none), and
/// sets single components of a transform.
/// </summary>
public static class TransformHelper
{
    public static Transform RenvaDexFindChild(this Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            Transform found = child.RenvaDexFindChild(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static T RenvaDexFindChild<T>(this Transform parent, string name) where T : Component
    {
        Transform child = parent.RenvaDexFindChild(name);
        return child != null ? child.GetComponent<T>() : null;
    }

    public static Button RenvaDexButtonFindChild(this Transform parent, string name)
    {
        return parent.RenvaDexFindChild<Button>(name);
    }

    public static ShowHide RenvaDexShowHideFindChild(this Transform parent, string name)
    {
        return parent.RenvaDexFindChild<ShowHide>(name);
    }

    public static TextMeshProUGUI RenvaDexTextMeshProFindChild(this Transform parent, string name)
    {
        return parent.RenvaDexFindChild<TextMeshProUGUI>(name);
    }

    public static Image RenvaDexImageFindChild(this Transform parent, string name)
    {
        return parent.RenvaDexFindChild<Image>(name);
    }

    public static Toggle RenvaDexToggleFindChild(this Transform parent, string name)
    {
        return parent.RenvaDexFindChild<Toggle>(name);
    }

    public static void SetPositionX(this Transform transform, float x)
    {
        Vector3 position = transform.localPosition;
        position.x = x;
        transform.localPosition = position;
    }

    public static void SetPositionY(this Transform transform, float y)
    {
        Vector3 position = transform.localPosition;
        position.y = y;
        transform.localPosition = position;
    }

    public static void SetEulerAnglesX(this Transform transform, float x)
    {
        Vector3 angles = transform.localEulerAngles;
        angles.x = x;
        transform.localEulerAngles = angles;
    }

    /// <summary>
    /// The point on the canvas that lies over the target as the camera sees it. A world space
    /// canvas is seen through that same camera; a screen space one through its own camera, if any.
    /// </summary>
    public static Vector3 WorldPointToUIPoint(Transform target, Canvas canvas, Camera cam)
    {
        Vector3 screenPoint = cam.WorldToScreenPoint(target.position);
        Camera uiCamera = canvas.renderMode == RenderMode.WorldSpace ? cam : canvas.renderMode == RenderMode.ScreenSpaceCamera ? canvas.worldCamera : null;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.transform as RectTransform, screenPoint, uiCamera, out Vector3 uiPoint);
        return uiPoint;
    }
}
