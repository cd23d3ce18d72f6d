/*
 * Wraps a fixed set of AudioSource channels, each on its own child object of a given parent, and
 * hands them out for playback. Callers either name a channel, which wraps modulo the channel
 * count, or let GetNextTrack pick one round-robin from a shared cursor that Play(clip), Stop() and
 * Pause(bool) all use. A bit per channel in _loopState records which channels are looping, and the
 * round-robin skips those until every channel loops. Mute is kept on each AudioSource, alongside a
 * separate track-wide flag that Mute(bool) and ReverseMute set.
 */
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// 声音管理的对象轨道
/// </summary>
public class AudioTrack
{
    public string trackName;

    private TrackType trackType;

    /// <summary>
    /// One AudioSource per channel, with channel i living on a child named trackName followed by i.
    /// </summary>
    private AudioSource[] _channels;

    public int channelNum = 8;

    /// <summary>
    /// Round-robin cursor holding the channel last picked by GetNextTrack; Stop() and Pause(bool)
    /// act on this channel too.
    /// </summary>
    private int _autoChannelIndex;
    
    /// <summary>
    /// Track-wide mute flag, which is never read back from the sources, so Mute(int, bool) on a
    /// single channel leaves it unchanged.
    /// </summary>
    private bool _mute;

    /// <summary>
    /// 二进制位处染色体
    /// </summary>
    private int _loopState;

    /// <summary>
    /// 全染色体
    /// </summary>
    private int _fullMask;

    public AudioTrack(string trackName, TrackType trackType, GameObject parent, int channelCount, bool loop = false)
    {
        this.trackName = trackName;
        channelNum = channelCount;
        this.trackType = trackType;
        if (_channels == null)
        {
            _channels = new AudioSource[channelNum];
        }

        for (int i = 0; i < channelNum; i++)
        {
            // Reuses an existing child with that name, so building a track again on the same
            // parent picks up the same AudioSources instead of adding more.
            _channels[i] = TryFindOrAddChildComponent<AudioSource>(parent, this.trackName + i);
            _channels[i].playOnAwake = false;
            _channels[i].loop = loop;
            _channels[i].clip = null;
            // Sets bit i for each channel; with 8 channels _fullMask ends as 0xFF, the value
            // IsAllLoop compares against.
            _fullMask = _fullMask | (1 << i);
        }

        // No channel starts marked as looping, even when the loop argument has set
        // AudioSource.loop above, so GetNextTrack can still pick those channels.
        _loopState = 0;
    }

    private static T TryGetOrAddComponent<T>(GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        if (c == null)
        {
            c = go.AddComponent<T>();
        }

        return c;
    }

    /// <summary>
    /// Looks for a child by name, or else creates one at the parent's origin with unit scale and no
    /// rotation; either way the object returned carries a T component.
    /// </summary>
    private static T TryFindOrAddChildComponent<T>(GameObject go, string name) where T : Component
    {
        Transform t = go.transform.Find(name);
        if (t == null)
        {
            GameObject child = new GameObject(name);
            T c = TryGetOrAddComponent<T>(child);
            child.transform.SetParent(go.transform);
            child.transform.localPosition = Vector3.zero;
            child.transform.localScale = Vector3.one;
            child.transform.localRotation = Quaternion.identity;
            return c;
        }
        else
        {
            return TryGetOrAddComponent<T>(t.gameObject);
        }
    }

    /// <summary>
    /// 返回指定的通道
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public AudioSource GetTrack(int index)
    {
        // Wraps the index: with 8 channels, index 10 gives channel 2.
        return _channels[index % channelNum];
    }

    /// <summary>
    /// Advances the cursor and returns that channel, recursing past looping channels; when every
    /// channel loops it logs a warning and returns the next one anyway, so the recursion always
    /// ends within one pass over the channels.
    /// </summary>
    public AudioSource GetNextTrack()
    {
        // 如果全忙，则默认选择下一个
        if (IsAllLoop())
        {
            Debug.LogWarning(trackName + " 没有空余的音频轨道");
            _autoChannelIndex++;
            _autoChannelIndex %= channelNum;
            return _channels[_autoChannelIndex];
        }

        // 如果轨道空余判断下一个选择的轨道是否空闲
        _autoChannelIndex++;
        _autoChannelIndex %= channelNum;
        if (IsLoop(_autoChannelIndex))
        {
            return GetNextTrack();
        }

        return _channels[_autoChannelIndex];
    }

    /// <summary>
    /// A null clip does nothing; otherwise this overwrites clip, volume and loop on the wrapped
    /// channel and updates its loop bit before playback starts after delay seconds.
    /// </summary>
    public void Play(int channelIndex, AudioClip clip, float delay = 0f, float volume = 1f, bool loop = false)
    {
        if (clip != null)
        {
            AudioSource source = GetTrack(channelIndex);
            source.clip = clip;
            source.volume = volume;
            source.loop = loop;
            SetLoop(channelIndex, loop);
            source.PlayDelayed(delay);
        }
    }

    public int Play(AudioClip clip, float delay = 0, float volume = 1, bool loop = false)
    {
        // Only the cursor side effect is used here, and the source is fetched again through
        // _autoChannelIndex. The cursor advances even when clip is null, and that index is still
        // returned.
        GetNextTrack();
        Play(_autoChannelIndex, clip, delay, volume, loop);
        return _autoChannelIndex;
    }

    public bool IsLoop(int channel)
    {
        // Example: _loopState 0b101 gives true for channels 0 and 2 and false for channel 1.
        return ((_loopState >> channel) & 0x1) == 0x1;
    }

    public bool IsAllLoop()
    {
        return (_loopState & _fullMask) == _fullMask;
    }

    private void SetLoopState(int channel, bool loop)
    {
        if (loop)
        {
            _loopState = _loopState | (1 << channel);
        }
        else
        {
            _loopState = _loopState & (~(1 << channel));
        }
    }

    public void SetLoop(int channelIndex, bool loop)
    {
        GetTrack(channelIndex).loop = loop;
        SetLoopState(channelIndex, loop);
    }

    /// <summary>
    /// Clears the loop bit before stopping, so GetNextTrack can choose this channel again.
    /// </summary>
    public void Stop(int channelIndex)
    {
        AudioSource source = GetTrack(channelIndex);
        SetLoop(channelIndex, false);
        source.Stop();
    }

    public void Stop()
    {
        Stop(_autoChannelIndex);
    }

    public void StopAll()
    {
        for (int i = 0; i < _channels.Length; i++)
        {
            Stop(i);
        }
    }

    public void Pause(int channelIndex, bool p = true)
    {
        AudioSource source = GetTrack(channelIndex);
        if (p)
        {
            source.Pause();
        }
        else
        {
            source.UnPause();
        }
    }

    public void Pause(bool p = true)
    {
        Pause(_autoChannelIndex, p);
    }

    public void Mute(int channelIndex, bool mute)
    {
        GetTrack(channelIndex).mute = mute;
    }

    public void Mute(bool mute)
    {
        for (int i = 0; i < _channels.Length; i++)
        {
            Mute(i, mute);
        }
        _mute = mute;
    }

    public void SetVolume(int channelIndex, float volume)
    {
        GetTrack(channelIndex).volume = volume;
    }

    public void SetVolume(float volume)
    {
        for (int i = 0; i < _channels.Length; i++)
        {
            GetTrack(i).volume = volume;
        }
    }

    /// <summary>
    /// Flips the track-wide flag and applies it to every channel, overriding any per-channel mute
    /// set through Mute(int, bool).
    /// </summary>
    public void ReverseMute()
    {
        _mute = !_mute;
        for (int i = 0; i < _channels.Length; i++)
        {
            GetTrack(i).mute = _mute;
        }
    }
    public bool IsMute(int channelIndex)
    {
        return GetTrack(channelIndex).mute;
    }

    public bool IsMute()
    {
        return _mute;
    }

    /// <summary>
    /// Drops clip references without calling Stop, and leaves the loop bits untouched.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < _channels.Length; i++)
        {
            GetTrack(i).clip = null;
        }
    }
}
