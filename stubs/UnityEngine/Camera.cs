// Stand-in for UnityEngine.Camera: a pinhole (perspective or orthographic) camera over its transform and the screen, no drawing.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private float m_FieldOfView = 60f;
        private bool m_Orthographic;
        private float m_OrthographicSize = 5f;
        private float m_NearClipPlane = 0.3f;
        private float m_FarClipPlane = 1000f;
        private bool m_CustomProjection;
        private Matrix4x4 m_ProjectionMatrix;
        private Texture m_TargetTexture;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // Set only while a camera renders; nothing renders here, so it stays null as it is in Update.
        public static Camera current => null;

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
        }

        public float nearClipPlane
        {
            get { return m_NearClipPlane; }
        }

        public float farClipPlane
        {
            get { return m_FarClipPlane; }
        }

        public int pixelWidth => Screen.width;

        public int pixelHeight => Screen.height;

        public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

        // A render texture only receives what the camera draws; kept as state.
        public Texture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        // Built from the lens settings until a script sets its own; ResetProjectionMatrix goes back.
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_CustomProjection)
                {
                    return m_ProjectionMatrix;
                }
                if (m_Orthographic)
                {
                    float halfWidth = m_OrthographicSize * aspect;
                    return Matrix4x4.Ortho(-halfWidth, halfWidth, -m_OrthographicSize, m_OrthographicSize, m_NearClipPlane, m_FarClipPlane);
                }
                return Matrix4x4.Perspective(m_FieldOfView, aspect, m_NearClipPlane, m_FarClipPlane);
            }
            set
            {
                m_ProjectionMatrix = value;
                m_CustomProjection = true;
            }
        }

        public void ResetProjectionMatrix()
        {
            m_CustomProjection = false;
        }

        // Camera space looks down -z, as in OpenGL; the transform's scale plays no part.
        private Matrix4x4 CameraToWorld
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
                m.m02 = -m.m02;
                m.m12 = -m.m12;
                m.m22 = -m.m22;
                return m;
            }
        }

        // x, y in pixels from the bottom-left corner; z the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = CameraToWorld.inverse.MultiplyPoint3x4(position);
            Vector3 ndc = projectionMatrix.MultiplyPoint(view);
            return new Vector3((ndc.x + 1f) * 0.5f * pixelWidth, (ndc.y + 1f) * 0.5f * pixelHeight, -view.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 screen = WorldToScreenPoint(position);
            return new Vector3(screen.x / pixelWidth, screen.y / pixelHeight, screen.z);
        }

        // The point z world units in front of the camera that shows at pixel (x, y).
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float nx = 2f * position.x / pixelWidth - 1f;
            float ny = 2f * position.y / pixelHeight - 1f;
            float z = -position.z;
            Matrix4x4 p = projectionMatrix;
            // clip.x - nx * clip.w = 0 and clip.y - ny * clip.w = 0, solved for the view x and y.
            float a = p.m00 - nx * p.m30, b = p.m01 - nx * p.m31;
            float c = p.m10 - ny * p.m30, d = p.m11 - ny * p.m31;
            float e = -((p.m02 - nx * p.m32) * z + p.m03 - nx * p.m33);
            float f = -((p.m12 - ny * p.m32) * z + p.m13 - ny * p.m33);
            float det = a * d - b * c;
            if (Math.Abs(det) < 1e-12f)
            {
                return transform.position;
            }
            var view = new Vector3((e * d - b * f) / det, (a * f - e * c) / det, z);
            return CameraToWorld.MultiplyPoint3x4(view);
        }

        // From the near plane through the pixel.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(pos.x, pos.y, m_NearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(pos.x, pos.y, m_FarClipPlane));
            return new Ray(near, far - near);
        }
    }
}
