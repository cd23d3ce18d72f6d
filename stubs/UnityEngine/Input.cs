// Stand-in for UnityEngine.Input, Touch and KeyCode: state the host sets before a frame, edges worked out by the loop.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only five keys are listed, with Unity's numbers.
    /// </summary>
    public enum KeyCode
    {
        Space = 32,
        A = 97,
        D = 100,
        RightArrow = 275,
        LeftArrow = 276
    }

    /// <summary>
    /// Ended and Canceled, which Unity has, are absent here.
    /// </summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// The device's gyroscope: its attitude is what the host sets.
    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysLast = new HashSet<KeyCode>();
        private static readonly bool[] s_Buttons = new bool[3];
        private static readonly bool[] s_ButtonsLast = new bool[3];
        private static readonly bool[] s_ButtonsFrame = new bool[3];
        private static readonly HashSet<KeyCode> s_KeysFrame = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        /// The touches of this frame, as the host sets them.
        public static List<Touch> touches { get; } = new List<Touch>();

        public static Vector3 mousePosition { get; set; }

        /// The device's acceleration in g, as the host sets it; (0, 0, -1) lies flat, face up.
        public static Vector3 acceleration { get; set; }

        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// Host side: holds or releases a key or mouse button from the next frame on.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                s_Keys.Add(key);
            }
            else
            {
                s_Keys.Remove(key);
            }
        }

        public static void SetMouseButton(int button, bool down)
        {
            s_Buttons[button] = down;
        }

        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        /// <summary>
        /// An axis that was never set gives 0 here. Unity throws an ArgumentException for an axis
        /// that is not set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return s_Axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysFrame.Contains(key) && !s_KeysLast.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return s_ButtonsFrame[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_ButtonsFrame[button] && !s_ButtonsLast[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !s_ButtonsFrame[button] && s_ButtonsLast[button];
        }

        internal static void BeginFrame()
        {
            s_KeysFrame.Clear();
            s_KeysFrame.UnionWith(s_Keys);
            s_Buttons.CopyTo(s_ButtonsFrame, 0);
        }

        internal static void EndFrame()
        {
            s_KeysLast.Clear();
            s_KeysLast.UnionWith(s_KeysFrame);
            s_ButtonsFrame.CopyTo(s_ButtonsLast, 0);
        }

        internal static void Reset()
        {
            s_Keys.Clear();
            s_KeysLast.Clear();
            s_KeysFrame.Clear();
            System.Array.Clear(s_Buttons, 0, 3);
            System.Array.Clear(s_ButtonsLast, 0, 3);
            System.Array.Clear(s_ButtonsFrame, 0, 3);
            s_Axes.Clear();
            touches.Clear();
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
            gyro = new Gyroscope();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and height are read-only. Here they are settable, and Reset puts
        /// them back to 1920 by 1080.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
        }
    }
}
