// Stand-in for UnityEngine.Canvas, RenderMode, CanvasGroup and CanvasRenderer: render mode and placement, group state, colour; no drawing.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    // A root canvas drives its RectTransform as Unity does: in Screen Space - Overlay it covers the
    // screen with scaleFactor pixels a unit (world x, y are screen pixels); in Screen Space - Camera
    // it fills its camera's view at a distance of 100 units; in World Space it is left where it is.
    // A CanvasScaler on it sets scaleFactor from the screen.
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public sealed class Canvas : Behaviour
    {
        private const float PlaneDistance = 100f;

        private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        private Camera m_WorldCamera;
        private float m_ScaleFactor = 1f;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; Place(); }
        }

        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set { m_WorldCamera = value; Place(); }
        }

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; Place(); }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas[] canvases = GetComponentsInParent<Canvas>(true);
                return canvases.Length == 0 ? this : canvases[canvases.Length - 1];
            }
        }

        private void OnEnable()
        {
            Place();
        }

        private void LateUpdate()
        {
            Place();
        }

        private void Place()
        {
            if (m_Destroyed || rootCanvas != this || !(transform is RectTransform rect))
            {
                return;
            }
            if (m_RenderMode == RenderMode.WorldSpace)
            {
                return;
            }
            float width = Screen.width;
            float height = Screen.height;
            UI.CanvasScaler scaler = GetComponent<UI.CanvasScaler>();
            if (scaler != null)
            {
                m_ScaleFactor = scaler.Factor();
            }
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.zero;
            rect.pivot = new Vector2(0.5f, 0.5f);
            rect.sizeDelta = new Vector2(width, height) / m_ScaleFactor;
            Camera camera = m_WorldCamera;
            if (m_RenderMode == RenderMode.ScreenSpaceOverlay || camera == null)
            {
                rect.rotation = Quaternion.identity;
                rect.position = new Vector3(width * 0.5f, height * 0.5f, 0f);
                SetLossyScale(rect, m_ScaleFactor);
                return;
            }
            Transform eye = camera.transform;
            float viewHeight = camera.orthographic
                ? 2f * camera.orthographicSize
                : 2f * PlaneDistance * (float)Math.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            rect.rotation = eye.rotation;
            rect.position = eye.position + eye.forward * PlaneDistance;
            SetLossyScale(rect, height == 0f ? 1f : viewHeight / height * m_ScaleFactor);
        }

        private static void SetLossyScale(Transform t, float scale)
        {
            Vector3 parent = t.parent != null ? t.parent.lossyScale : Vector3.one;
            t.localScale = new Vector3(Divide(scale, parent.x), Divide(scale, parent.y), Divide(scale, parent.z));
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        // The camera that maps screen points onto a UI element: none for an overlay canvas.
        internal static Camera EventCamera(Transform t)
        {
            Canvas canvas = t.GetComponentsInParent<Canvas>(true).LastOrDefault();
            if (canvas == null || canvas.m_RenderMode == RenderMode.ScreenSpaceOverlay)
            {
                return null;
            }
            return canvas.m_WorldCamera != null ? canvas.m_WorldCamera : canvas.m_RenderMode == RenderMode.WorldSpace ? Camera.main : null;
        }
    }

    // Scales the alpha of the UI below it and can switch off interaction and raycasts there.
    [DisallowMultipleComponent]
    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        private bool m_Interactable = true;
        private bool m_BlocksRaycasts = true;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }

        // True when no enabled group on the object or above it switches interaction off.
        internal static bool AllowsInteraction(Transform t)
        {
            return t.GetComponentsInParent<CanvasGroup>(true).All(group => !group.enabled || group.m_Interactable);
        }

        // True when pointer events reach the object: no enabled group on it or above it lets
        // raycasts through to what lies behind.
        internal static bool AllowsRaycasts(Transform t)
        {
            return t.GetComponentsInParent<CanvasGroup>(true).All(group => !group.enabled || group.m_BlocksRaycasts);
        }
    }

    // The colour multiplier that a UI element is drawn with, white until set.
    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;

        public void SetColor(Color color)
        {
            m_Color = color;
        }

        public Color GetColor()
        {
            return m_Color;
        }
    }
}
