// Stand-in for DOTween's ShortcutExtensions: the DO* tweens on Transform, Camera and Material, and DOKill.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this UnityEngine.Object target, bool complete = false)
        {
            return DOTween.Kill(t => ReferenceEquals(t.m_Target, target), complete);
        }

        /// <summary>
        /// This and the other move shortcuts take no snapping argument here, so moved values are
        /// never rounded; DOTween's move shortcuts accept snapping to round them to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, () => target.position, v => target.position = v, duration, Towards(endValue));
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.position.z, z => target.position = new Vector3(target.position.x, target.position.y, z), duration, Towards(endValue));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, () => target.localPosition, v => target.localPosition = v, duration, Towards(endValue));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), duration, Towards(endValue));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), duration, Towards(endValue));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, () => target.localScale, v => target.localScale = v, duration, Towards(endValue));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // endValue is in Euler angles; see RotateMode for the way taken.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(target, () => target.rotation, q => target.rotation = q, duration, start => Rotation(start, endValue, mode, null));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(target, () => target.localRotation, q => target.localRotation = q, duration, start => Rotation(start, endValue, mode, target));
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.Add(target, () => target.localRotation, q => target.localRotation = q, duration,
                start => f => f == 1f ? endValue : Quaternion.SlerpUnclamped(start, endValue, f));
        }

        // Shakes the local position around where it starts, weaker towards the end, and comes back there.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10)
        {
            // Only strength and vibrato can be set. The offsets always fade out, and each axis is
            // picked at random on its own. DOTween's randomness, snapping and fadeOut arguments
            // are not available.
            return DOTween.Add(target, () => target.localPosition, v => target.localPosition = v, duration, start => Shake(start, strength, Math.Max(2, (int)(vibrato * duration))));
        }

        // Moves through the waypoints, from the current local position, at an even speed along the path.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            // Path mode, resolution and gizmo colour cannot be set here. Catmull-Rom paths are
            // always sampled at ten points per segment, which is DOTween's default resolution.
            return DOTween.Add(target, () => target.localPosition, v => target.localPosition = v, duration, start => Path(start, path, pathType));
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.fieldOfView, v => target.fieldOfView = v, duration, Towards(endValue));
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return DOTween.Add(target, () => target.GetFloat(property), v => target.SetFloat(property, v), duration, Towards(endValue));
        }

        internal static Func<float, Func<float, float>> Towards(float end, bool snapping = false)
        {
            return start => f => TweenMath.Snap(TweenMath.Lerp(start, end, f), snapping);
        }

        internal static Func<Vector2, Func<float, Vector2>> Towards(Vector2 end)
        {
            return start => f => TweenMath.Lerp(start, end, f);
        }

        internal static Func<Vector3, Func<float, Vector3>> Towards(Vector3 end)
        {
            return start => f => TweenMath.Lerp(start, end, f);
        }

        internal static Func<Color, Func<float, Color>> Towards(Color end)
        {
            return start => f => TweenMath.Lerp(start, end, f);
        }

        // Fast and FastBeyond360 move the Euler angles from the current ones (Fast the shorter way
        // round on each axis); the AxisAdd modes add endValue about the object's own or the world axes.
        private static Func<float, Quaternion> Rotation(Quaternion start, Vector3 endValue, RotateMode mode, Transform local)
        {
            switch (mode)
            {
                case RotateMode.LocalAxisAdd:
                    return f => start * Quaternion.Euler(endValue * f);
                case RotateMode.WorldAxisAdd:
                    return f =>
                    {
                        Quaternion add = Quaternion.Euler(endValue * f);
                        if (local != null && local.parent != null)
                        {
                            Quaternion parent = local.parent.rotation;
                            add = Quaternion.Inverse(parent) * add * parent;
                        }
                        return add * start;
                    };
                default:
                    Vector3 from = start.eulerAngles;
                    Vector3 change = endValue - from;
                    if (mode == RotateMode.Fast)
                    {
                        change = new Vector3(Shorter(change.x), Shorter(change.y), Shorter(change.z));
                    }
                    return f => f == 1f ? Quaternion.Euler(endValue) : Quaternion.Euler(from + change * f);
            }
        }

        private static float Shorter(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
            {
                angle -= 360f;
            }
            else if (angle < -180f)
            {
                angle += 360f;
            }
            return angle;
        }

        private static Func<float, Vector3> Shake(Vector3 start, Vector3 strength, int points)
        {
            var offsets = new Vector3[points + 1];
            for (int i = 1; i < points; i++)
            {
                float fade = 1f - (float)(i - 1) / (points - 1);
                var direction = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                offsets[i] = Vector3.Scale(direction, strength) * fade;
            }
            return f =>
            {
                if (f <= 0f || f >= 1f)
                {
                    return start;
                }
                float at = f * points;
                int i = (int)at;
                return start + TweenMath.Lerp(offsets[i], offsets[i + 1], at - i);
            };
        }

        private static Func<float, Vector3> Path(Vector3 start, Vector3[] waypoints, PathType pathType)
        {
            var points = new List<Vector3> { start };
            points.AddRange(waypoints);
            if (pathType == PathType.CatmullRom && points.Count > 2)
            {
                const int resolution = 10;
                var smooth = new List<Vector3> { start };
                for (int i = 0; i < points.Count - 1; i++)
                {
                    Vector3 p0 = points[Math.Max(0, i - 1)];
                    Vector3 p3 = points[Math.Min(points.Count - 1, i + 2)];
                    for (int k = 1; k <= resolution; k++)
                    {
                        smooth.Add(k == resolution ? points[i + 1] : CatmullRom(p0, points[i], points[i + 1], p3, (float)k / resolution));
                    }
                }
                points = smooth;
            }
            var lengths = new float[points.Count];
            for (int i = 1; i < points.Count; i++)
            {
                lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            }
            float total = lengths[points.Count - 1];
            return f =>
            {
                if (f >= 1f || total <= 0f)
                {
                    return points[points.Count - 1];
                }
                float distance = Math.Max(0f, f) * total;
                int i = 1;
                while (i < points.Count - 1 && lengths[i] < distance)
                {
                    i++;
                }
                float segment = lengths[i] - lengths[i - 1];
                return segment <= 0f ? points[i] : TweenMath.Lerp(points[i - 1], points[i], (distance - lengths[i - 1]) / segment);
            };
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }
    }
}
