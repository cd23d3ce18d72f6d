using UnityEngine;

namespace Code.Core.Native
{
    /// <summary>
    /// Platform-side set-up, run once when NativeRuntimeManager starts.
    /// </summary>
    public static class NativeRuntimeHelper
    {
        public static void Init()
        {
            // Fetches the activity once so later bridge calls find it ready.
            if (AndroidBridge.UnityContext == null)
            {
                Debug.LogWarning("NativeRuntimeHelper: no Unity activity.");
            }
        }
    }
}
