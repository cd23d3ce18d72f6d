using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// The parts of the app shell the toolkit's jobs lean on, as the boot scene leaves them.
/// </summary>
internal static class ToolkitHost
{
    /// The host's "AudioDB" with these clips, and the manager that loads it.
    public static void Audio(params string[] clips)
    {
        Addressables.Register("AudioDB", Host.AudioDatabase(clips));
        _ = SimpleAudioMgr.Instance;
        EngineLoop.Step(0.02f);
    }

    /// "channel:clip" for every source playing, e.g. "Sound0:点击".
    public static string[] Playing()
    {
        return Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.name + ":" + s.clip.name).OrderBy(s => s).ToArray();
    }
}
