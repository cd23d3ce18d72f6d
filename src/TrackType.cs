/// <summary>
/// The audio tracks SimpleAudioMgr keeps; each is a set of channels.
/// </summary>
public enum TrackType
{
    Sound,
    Music,
    Sfx
}
