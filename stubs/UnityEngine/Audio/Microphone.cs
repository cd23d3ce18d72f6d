// Stand-in for UnityEngine.Microphone on Android: devices the host lists, recording only once the permission is granted; a recording fills its clip's position as time runs, silent unless the host writes samples into the clip.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace UnityEngine
{
    public static class Microphone
    {
        private class Recording
        {
            public AudioClip clip;
            public bool loop;
            public float startTime;
            public Stopwatch watch;
        }

        private static readonly Dictionary<string, Recording> s_Recordings = new Dictionary<string, Recording>();
        private static string[] s_Devices = { "Microphone" };

        /// The host may set the list, e.g. to none for a device without a microphone.
        public static string[] devices
        {
            get { return (string[])s_Devices.Clone(); }
            set { s_Devices = value ?? new string[0]; }
        }

        internal static void Reset()
        {
            s_Recordings.Clear();
            s_Devices = new[] { "Microphone" };
        }

        private static string Resolve(string deviceName)
        {
            if (string.IsNullOrEmpty(deviceName))
            {
                return s_Devices.Length > 0 ? s_Devices[0] : null;
            }
            return Array.IndexOf(s_Devices, deviceName) >= 0 ? deviceName : null;
        }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            string device = Resolve(deviceName);
            if (device == null)
            {
                Debug.LogError("Starting Microphone failed. Unknown device: " + (deviceName ?? "(default)"));
                return null;
            }
            if (!Android.Permission.HasUserAuthorizedPermission(Android.Permission.Microphone))
            {
                Debug.LogError("Starting Microphone failed: " + Android.Permission.Microphone + " is not granted");
                return null;
            }
            if (lengthSec <= 0 || frequency <= 0)
            {
                Debug.LogError("Length of recording must be greater than zero seconds and frequency positive");
                return null;
            }
            AudioClip clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            s_Recordings[device] = new Recording { clip = clip, loop = loop, startTime = Time.time, watch = Stopwatch.StartNew() };
            return clip;
        }

        public static void End(string deviceName)
        {
            string device = Resolve(deviceName);
            if (device != null)
            {
                s_Recordings.Remove(device);
            }
        }

        public static bool IsRecording(string deviceName)
        {
            return Current(deviceName, out _) != null;
        }

        /// Samples written so far, wrapping when looping. The device runs on its own clock: the
        /// loop's time, or the wall clock when the program waits on it within one frame.
        public static int GetPosition(string deviceName)
        {
            Current(deviceName, out int position);
            return position;
        }

        private static Recording Current(string deviceName, out int position)
        {
            position = 0;
            string device = Resolve(deviceName);
            if (device == null || !s_Recordings.TryGetValue(device, out Recording r))
            {
                return null;
            }
            double elapsed = Math.Max(Time.time - r.startTime, r.watch.Elapsed.TotalSeconds);
            long written = (long)(elapsed * r.clip.frequency);
            if (r.loop)
            {
                position = (int)(written % r.clip.samples);
                return r;
            }
            if (written >= r.clip.samples)
            {
                s_Recordings.Remove(device);
                return null;
            }
            position = (int)written;
            return r;
        }
    }
}
