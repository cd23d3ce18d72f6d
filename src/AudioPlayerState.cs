/// <summary>
/// The last request of an AudioPlayer, applied by SimpleAudioMgr on its next update.
/// </summary>
public enum AudioPlayerState
{
    Stopped,
    Playing,
    Paused,
    UnPaused
}
