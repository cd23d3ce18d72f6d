// Stand-in for UnityEngine.Application: play state, data paths the host can point elsewhere, device authorization, log event.
using System;
using System.IO;

namespace UnityEngine
{
    public enum UserAuthorization
    {
        WebCam = 1
    }

    public static class Application
    {
        private static UserAuthorization s_Granted;

        public static bool isPlaying => true;

        private static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");

        /// The app's writable folder, always there; the host may point it at a folder of its own.
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(s_PersistentDataPath).FullName; }
            set { s_PersistentDataPath = value; }
        }

        /// The files shipped with the app, copied beside the program.
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        public static bool HasUserAuthorization(UserAuthorization mode)
        {
            return (s_Granted & mode) == mode;
        }

        /// The user grants the request; the operation completes on the next frame.
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            var operation = new AsyncOperation();
            EngineLoop.NextFrame(() =>
            {
                s_Granted |= mode;
                operation.Complete();
            });
            return operation;
        }

        internal static void Reset()
        {
            s_Granted = 0;
        }
    }
}
