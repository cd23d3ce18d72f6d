/// <summary>
/// What a SoundControlSignal asks the track to do.
/// </summary>
public enum SoundOp
{
    Play,
    Stop,
    Pause,
    UnPause
}
