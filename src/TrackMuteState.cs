using System;

/// <summary>
/// A group's muted tracks, one bit per TrackType: the bit of a track is 1 &lt;&lt; (int)track.
/// </summary>
[Flags]
public enum TrackMuteState
{
    None = 0,
    MuteSound = 1 << (int)TrackType.Sound,
    MuteMusic = 1 << (int)TrackType.Music,
    MuteSfx = 1 << (int)TrackType.Sfx
}
