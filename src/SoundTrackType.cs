/// <summary>
/// The track a SoundControlSignal addresses.
/// </summary>
public enum SoundTrackType
{
    Sound,
    Music,
    Sfx
}
