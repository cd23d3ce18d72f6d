/*
 * Requests playback from SimpleAudioMgr. It registers on enable and unregisters on disable, and
 * each control call only sets PlayerState or a property and marks itself dirty for the manager to
 * act on.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Random = System.Random;

public class AudioPlayer : MonoBehaviour
{
    public TrackType trackType;
    public string audioKey;
    public int channel = -1;
    public float delay = 0;
    public float volume = 1;
    public bool loop = false;
    public bool mute = false;
    public bool playOnEnable = false;

    /// <summary>
    /// Stays -1 unless assigned elsewhere. Stop, Pause, UnPause and the setters do nothing while it
    /// is negative, but Play does not check it.
    /// </summary>
    internal int SoundIndex = -1;
    internal AudioPlayerState PlayerState;
    internal bool propertyDirty = false;
    internal bool Dirty = false;

    void OnEnable()
    {
        SimpleAudioMgr.RegAudioPlayer(this);
        if (playOnEnable)
        {
            Play();
        }
    }

    void OnDisable()
    {
        // Stop is requested while the player is still registered, before it unregisters.
        Stop();
        SimpleAudioMgr.UnRegAudioPlayer(this);
    }

    //Start a play
    public void Play()
    {
        PlayerState = AudioPlayerState.Playing;
        SimpleAudioMgr.SetDirty(this);
    }

    //Stop the player
    public void Stop()
    {
        if (SoundIndex >= 0)
        {
            PlayerState = AudioPlayerState.Stopped;
            SimpleAudioMgr.SetDirty(this);
        }
    }

    //Pause the player
    public void Pause()
    {
        if (SoundIndex >= 0)
        {
            PlayerState = AudioPlayerState.Paused;
            SimpleAudioMgr.SetDirty(this);
        }
    }

    //UnPause the player
    public void UnPause()
    {
        if (SoundIndex >= 0)
        {
            PlayerState = AudioPlayerState.UnPaused;
            SimpleAudioMgr.SetDirty(this);
        }
    }

    void OnDestroy()
    {
        Stop();
    }

    /// <summary>
    /// While no sound index is set, the new value is dropped rather than stored for later.
    /// </summary>
    public void SetVolume(float v)
    {
        if (SoundIndex >= 0)
        {
            volume = v;
            SimpleAudioMgr.SetPropertyDirty(this);
        }
    }

    public void SetMute(bool v)
    {
        if (SoundIndex >= 0)
        {
            mute = v;
            SimpleAudioMgr.SetPropertyDirty(this);
        }
    }

    public void SetLoop(bool v)
    {
        if (SoundIndex >= 0)
        {
            loop = v;
            SimpleAudioMgr.SetPropertyDirty(this);
        }
    }
}
