using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// The parts of the app shell the toolkit's jobs lean on, as the boot scene leaves them.
/// </summary>
internal static class ToolkitHost
{
    /// An "AudioDB" of blank one-second clips, the same names on every track, and the manager that loads it.
    public static void Audio(params string[] clips)
    {
        var db = ScriptableObject.CreateInstance<AudioDateBase>();
        db.database = new AudioDB();
        foreach (TrackType track in System.Enum.GetValues(typeof(TrackType)))
        {
            db.database[track] = new AudioDBItem { items = clips.Select(c => AudioClip.Create(c, 44100, 1, 44100, false)).ToArray(), channel = 2 };
        }
        Addressables.Register("AudioDB", db);
        _ = SimpleAudioMgr.Instance;
        EngineLoop.Step(0.02f);
    }

    /// "channel:clip" for every source playing, e.g. "Sound0:点击".
    public static string[] Playing()
    {
        return Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.name + ":" + s.clip.name).OrderBy(s => s).ToArray();
    }
}
