// Stand-in for UnityEngine.RectTransformUtility: screen points onto UI rectangles and relative bounds, by real maths.
using System.Collections.Generic;

namespace UnityEngine
{
    // A null camera means Screen Space - Overlay: world x, y are screen pixels and the screen
    // point is pushed along world z onto the rectangle's plane.
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, 0f), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            Vector3 normal = rect.rotation * Vector3.back;
            float along = Vector3.Dot(ray.direction, normal);
            if (Mathf.Approximately(along, 0f))
            {
                return false;
            }
            float distance = Vector3.Dot(rect.position - ray.origin, normal) / along;
            if (cam != null && distance < 0f)
            {
                return false;
            }
            worldPoint = ray.GetPoint(distance);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world))
            {
                return false;
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        // The box around the corners of child and of every active RectTransform below it, in
        // root's local space.
        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            RectTransform[] rects = child.GetComponentsInChildren<RectTransform>(false);
            if (rects.Length == 0)
            {
                return new Bounds(Vector3.zero, Vector3.zero);
            }
            Matrix4x4 toRoot = root.worldToLocalMatrix;
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            foreach (RectTransform rect in rects)
            {
                foreach (Vector3 corner in WorldCorners(rect))
                {
                    Vector3 p = toRoot.MultiplyPoint3x4(corner);
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        internal static IEnumerable<Vector3> WorldCorners(RectTransform rect)
        {
            Rect r = rect.rect;
            Matrix4x4 toWorld = rect.localToWorldMatrix;
            yield return toWorld.MultiplyPoint3x4(new Vector3(r.x, r.y, 0f));
            yield return toWorld.MultiplyPoint3x4(new Vector3(r.x, r.y + r.height, 0f));
            yield return toWorld.MultiplyPoint3x4(new Vector3(r.x + r.width, r.y + r.height, 0f));
            yield return toWorld.MultiplyPoint3x4(new Vector3(r.x + r.width, r.y, 0f));
        }
    }
}
