// Stand-in for UnityEngine.Android.Permission: the user grants each requested permission on the next frame.
using System.Collections.Generic;

namespace UnityEngine.Android
{
    public struct Permission
    {
        public const string Microphone = "android.permission.RECORD_AUDIO";

        private static readonly HashSet<string> s_Granted = new HashSet<string>();

        public static bool HasUserAuthorizedPermission(string permission)
        {
            return s_Granted.Contains(permission);
        }

        /// <summary>
        /// Grants without asking, one frame later; in Unity the system asks the user, who may deny.
        /// </summary>
        public static void RequestUserPermission(string permission)
        {
            EngineLoop.NextFrame(() => s_Granted.Add(permission));
        }

        internal static void Reset()
        {
            s_Granted.Clear();
        }
    }
}
