/*
 * Singleton audio manager that builds one AudioTrack for each entry of an audio database, which is
 * either assigned or loaded asynchronously through Addressables under the key "AudioDB", and looks
 * clips up by a "TrackTypeName_clipName" key. Play, stop, pause, volume and mute requests go to
 * the matching track, and a negative channel index means the track's round-robin channel. Static
 * lists shared by all instances hold registered AudioPlayer objects and a queue of players flagged
 * dirty; Update drains that queue once the database has loaded and turns each player's state into
 * track calls. Instances flagged inGroup also share a per-group mute bitmask, which is applied to
 * their tracks whenever they are enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Assertions;
using UnityEngine.ResourceManagement.AsyncOperations;
using Object = System.Object;


/// <summary>
/// Audio 数据管理
/// </summary>
public class SimpleAudioMgr : SingletonMono<SimpleAudioMgr>
{
    /// <summary>
    /// MergeDoubleLoaded clears this on a duplicate instance, so destroying the duplicate leaves
    /// the shared player lists alone.
    /// </summary>
    internal bool clearAudioPlayers = true;

    /// <summary>
    /// Instances keyed by groupId; InitStatic adds only instances with inGroup set.
    /// </summary>
    public static Dictionary<Int32, List<SimpleAudioMgr>> StaticAudioMgrs = new Dictionary<int, List<SimpleAudioMgr>>();
    public static List<AudioPlayer> StaticAudioPlayers = new List<AudioPlayer>();
    /// <summary>
    /// Players waiting for Update to apply their changes; entries are unique because SetDirty and
    /// SetPropertyDirty check Contains first.
    /// </summary>
    public static List<AudioPlayer> StaticDirtyAudioPlayers = new List<AudioPlayer>();
    /// <summary>
    /// Per-group TrackMuteState bit flags, toggled by MuteState and read in OnEnable; a group
    /// starts at None.
    /// </summary>
    public static Dictionary<Int32, TrackMuteState> StaticAudioStates = new Dictionary<int, TrackMuteState>();

    [SerializeField] public int groupId;

    [SerializeField] public bool inGroup;

    [SerializeField] public AudioDateBase audioDB;

    /// <summary>
    /// Static, so once any instance finishes LoadInit, GetAudio and GetTrack on every instance stop
    /// calling Init, even on an instance whose own tracks are not built yet.
    /// </summary>
    private static bool _resLoaded = false;
    private Dictionary<TrackType, AudioTrack> _audioTracksDictionary;
    /// <summary>
    /// Maps "TypeName_clipName" to the clip's index in that type's items array, e.g. "Sfx_click" to
    /// 3 when click is the fourth Sfx clip.
    /// </summary>
    private Dictionary<string, int> _nameMap;
    private Dictionary<TrackType, string[]> _trackKeys;

    private AudioTrack SoundTracks => GetTrack(TrackType.Sound);

    private AudioTrack MusicTracks => GetTrack(TrackType.Music);

    private AudioTrack SfxTracks => GetTrack(TrackType.Sfx);

    private void InitStatic()
    {
        if (StaticAudioMgrs == null)
        {
            StaticAudioMgrs = new Dictionary<int, List<SimpleAudioMgr>>();
        }

        if (StaticAudioPlayers == null)
        {
            StaticAudioPlayers = new List<AudioPlayer>();
        }

        if (StaticDirtyAudioPlayers == null)
        {
            StaticDirtyAudioPlayers = new List<AudioPlayer>();
        }

        if (inGroup)
        {
            List<SimpleAudioMgr> groupMgrs;
            // For a group not yet seen, groupMgrs stays null, so a new list is created and stored.
            StaticAudioMgrs.TryGetValue(groupId, out groupMgrs);
            if (groupMgrs == null)
            {
                groupMgrs = new List<SimpleAudioMgr>();
                StaticAudioMgrs.Add(groupId, groupMgrs);
            }

            if (!groupMgrs.Contains(this))
            {
                groupMgrs.Add(this);
            }

            if (!StaticAudioStates.ContainsKey(groupId))
            {
                StaticAudioStates.Add(groupId, TrackMuteState.None);
            }
        }
    }

    /// <summary>
    /// 资源初始化
    /// </summary>
    public override void OnSingletonInit()
    {
        InitStatic();
        if (audioDB == null)
        {
            // Asynchronous: until Completed fires no tracks exist, and lookups through GetTrack
            // and GetAudio return null.
            AsyncOperationHandle<AudioDateBase> op = Addressables.LoadAssetAsync<AudioDateBase>("AudioDB");
            op.Completed += (handle) =>
            {
                if (handle.Status == AsyncOperationStatus.Succeeded)
                {
                    audioDB = handle.Result;
                    LoadInit();
                }
                else
                {
                    // The exception is thrown inside the completion callback, not to whoever
                    // called OnSingletonInit.
                    throw op.OperationException;
                }
            };
        }
        else
        {
            LoadInit();
        }
    }

    public override void MergeDoubleLoaded(ISingleton newInstance)
    {
        SimpleAudioMgr simpleAudioMgr = newInstance as SimpleAudioMgr;
        if (simpleAudioMgr != null)
        {
            // The duplicate is destroyed right after this call, and its OnDestroy must leave alone
            // the static lists that the surviving instance still uses.
            simpleAudioMgr.clearAudioPlayers = false;
        }
    }

    private void OnEnable()
    {
        // Tracks loaded after this get the group's mutes in LoadInit.
        if (inGroup && _audioTracksDictionary != null)
        {
            TrackMuteState state;
            StaticAudioStates.TryGetValue(groupId, out state);

            // Each bit is tested separately; a missing group reads as None and unmutes all three
            // tracks. The tracks take the group's state, which stays as it is.
            MusicTracks.Mute((state & TrackMuteState.MuteMusic) == TrackMuteState.MuteMusic);
            SfxTracks.Mute((state & TrackMuteState.MuteSfx) == TrackMuteState.MuteSfx);
            SoundTracks.Mute((state & TrackMuteState.MuteSound) == TrackMuteState.MuteSound);
        }
    }

    protected override void OnDestroy()
    {
        if (clearAudioPlayers)
        {
            // Queued dirty players are discarded without being applied.
            while (StaticDirtyAudioPlayers.Count > 0)
            {
                AudioPlayer player = StaticDirtyAudioPlayers[0];
                StaticDirtyAudioPlayers.RemoveAt(0);
            }

            while (StaticAudioPlayers.Count > 0)
            {
                AudioPlayer player = StaticAudioPlayers[0];
                if (player != null)
                {
                    // Destroys each registered player component; every entry is removed either
                    // way, so null entries are cleared too.
                    Destroy(player);
                }

                StaticAudioPlayers.RemoveAt(0);
            }
        }

        base.OnDestroy();
    }

    /// <summary>
    /// 生成轨道，生成名称映射
    /// </summary>
    private void LoadInit()
    {
        // Rebuilt from scratch on every call; Add throws if two clips of the same track type share
        // a name.
        _nameMap = new Dictionary<string, int>();
        if (_audioTracksDictionary == null)
        {
            _audioTracksDictionary = new Dictionary<TrackType, AudioTrack>();
        }

        _audioTracksDictionary.Clear();

        foreach (KeyValuePair<TrackType, AudioDBItem> keyValuePair in audioDB.database)
        {
            TrackType type = keyValuePair.Key;
            AudioDBItem item = keyValuePair.Value;
            string typeName = Enum.GetName(typeof(TrackType), type);
            // Each track's AudioSources become children of this object, named after the track type
            // plus the channel index, e.g. Sfx0, Sfx1.
            _audioTracksDictionary.Add(type, new AudioTrack(typeName, type, gameObject, item.channel));
            for (int i = 0; i < item.items.Length; i++)
            {
                AudioClip clip = item.items[i];
                _nameMap.Add(typeName + "_" + clip.name, i);
            }
        }

        _resLoaded = true;
        // Replays OnEnable so group mutes reach the tracks just built; if the object is disabled,
        // the next OnEnable applies them.
        if (isActiveAndEnabled)
        {
            OnEnable();
        }
    }

    /// <summary>
    /// OnSingletonInit runs on every call, whatever base.Init's flag says; GetAudio and GetTrack
    /// call this while _resLoaded is false.
    /// </summary>
    public override void Init()
    {
        base.Init();
        OnSingletonInit();
    }

    /// <summary>
    /// 停止全部声音
    /// </summary>
    public void StopAll()
    {
        // Stops every channel of each TrackType value; types without a track are skipped by the
        // null check in Stop.
        Array trackTypes = Enum.GetValues(typeof(TrackType));
        for (int i = 0; i < trackTypes.Length; i++)
        {
            Stop((TrackType) trackTypes.GetValue(i));
        }
    }

    /// <summary>
    /// 按名称使用映射表查找音频数据
    /// </summary>
    /// <param name="trackType"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public AudioClip GetAudio(TrackType trackType, string name)
    {
        if (!_resLoaded)
        {
            Init();
        }

        string typeName = Enum.GetName(typeof(TrackType), trackType);
        string key = typeName + "_" + name;
        // Null when the name is unknown or the map has not been built yet.
        if (_nameMap != null && _nameMap.ContainsKey(key))
        {
            int i = _nameMap[key];
            // The stored index points into the same items array that LoadInit enumerated.
            return audioDB.database[trackType].items[i];
        }

        return null;
    }

    /// <summary>
    /// 获得声音轨道
    /// </summary>
    /// <param name="trackType"></param>
    /// <returns></returns>
    public AudioTrack GetTrack(TrackType trackType)
    {
        if (!_resLoaded)
        {
            Init();
        }

        if (_audioTracksDictionary != null)
        {
            AudioTrack track;
            // Leaves track null for a TrackType with no database entry.
            _audioTracksDictionary.TryGetValue(trackType, out track);
            return track;
        }

        return null;
    }

    public int GetChannelCount(TrackType trackType)
    {
        return GetTrack(trackType).channelNum;
    }

    /// <summary>
    /// 播放指定轨道中的一个声音(顺序播放)
    /// </summary>
    /// <param name="trackType"></param>
    /// <param name="name"></param>
    /// <param name="delay">延时</param>
    /// <param name="volume"></param>
    /// <param name="loop"></param>
    /// <returns>返回播放所用频道</returns>
    public int Play(TrackType trackType, string name, float delay = 0f, float volume = 1f, bool loop = false)
    {
        AudioClip clip = GetAudio(trackType, name);
        AudioTrack track = GetTrack(trackType);
        return track.Play(clip, delay, volume, loop);
    }

    /// <summary>
    /// 播放指定轨道中的一个声音(可指定频道)
    /// </summary>
    /// <param name="trackType"></param>
    /// <param name="channelIndex"></param>
    /// <param name="name"></param>
    /// <param name="delay"></param>
    /// <param name="volume"></param>
    /// <param name="loop"></param>
    /// <returns>返回播放所用频道</returns>
    public int Play(TrackType trackType, int channelIndex, string name, float delay = 0f, float volume = 1f,
        bool loop = false)
    {
        AudioClip clip = GetAudio(trackType, name);
        AudioTrack track = GetTrack(trackType);
        // A negative index lets the track choose its next round-robin channel, and that channel is
        // returned.
        if (channelIndex < 0)
        {
            return track.Play(clip, delay, volume, loop);
        }

        track.Play(channelIndex, clip, delay, volume, loop);
        return channelIndex;
    }

    public void Stop(TrackType trackType, int channelIndex)
    {
        AudioTrack track = GetTrack(trackType);
        // A negative index means the track's current round-robin channel, the one last chosen by
        // an automatic Play.
        if (channelIndex < 0)
        {
            track?.Stop();
        }
        else
        {
            track?.Stop(channelIndex);
        }
    }

    public void Stop(TrackType trackType)
    {
        GetTrack(trackType)?.StopAll();
    }

    public void Pause(TrackType trackType, int channelIndex, bool p = true)
    {
        AudioTrack track = GetTrack(trackType);
        if (channelIndex < 0)
        {
            track?.Pause(p);
        }
        else
        {
            track?.Pause(channelIndex, p);
        }
    }

    public void Pause(TrackType trackType, bool p = true)
    {
        GetTrack(trackType)?.Pause(p);
    }

    public void SetVolume(TrackType trackType, int channelIndex, float volume)
    {
        GetTrack(trackType)?.SetVolume(channelIndex, volume);
    }

    public void SetLoop(TrackType trackType, int channelIndex, bool loop)
    {
        GetTrack(trackType)?.SetLoop(channelIndex, loop);
    }

    /// <summary>
    /// Treats TrackMuteState as bit flags indexed by the TrackType's integer value: value 2 gives
    /// 2^2 = 4.
    /// </summary>
    private TrackMuteState ConvertToAudioState(TrackType trackType)
    {
        return (TrackMuteState) Mathf.Pow(2, ((int) trackType));
    }
    public void Mute(TrackType trackType, bool mute)
    {
        // reverse is true only when the requested state differs from the track's current flag, so
        // the XOR in MuteState flips the group bit only on a real change: muting an unmuted track
        // sets the bit, and muting it again leaves the bit as it is.
        MuteState(ConvertToAudioState(trackType), mute != GetTrack(trackType)?.IsMute());
        GetTrack(trackType)?.Mute(mute);
    }

    public void Mute(TrackType trackType, int channelId, bool mute)
    {
        GetTrack(trackType)?.Mute(channelId, mute);
    }

    public void ReverseMute(TrackType trackType)
    {
        MuteState(ConvertToAudioState(trackType), true);
        GetTrack(trackType)?.ReverseMute();
    }

    /// <summary>
    /// Acts only for grouped instances whose group InitStatic has seeded. With reverse false it
    /// XORs None, which changes nothing; with reverse true it toggles the given flag, e.g.
    /// MuteMusic|MuteSfx toggled by MuteSfx gives MuteMusic.
    /// </summary>
    private void MuteState(TrackMuteState state, bool reverse)
    {
        TrackMuteState targetState;
        if (inGroup && StaticAudioStates.TryGetValue(groupId, out targetState))
        {
            TrackMuteState muteState;
            if (reverse)
            {
                muteState = state;
            }
            else
            {
                muteState = TrackMuteState.None;
            }
            
            targetState ^= muteState;
            StaticAudioStates[groupId] = targetState;
        }
    }

    public void Clear()
    {
        // Requires LoadInit to have run, since _audioTracksDictionary is null before that.
        foreach (KeyValuePair<TrackType, AudioTrack> keyValuePair in _audioTracksDictionary)
        {
            keyValuePair.Value.Clear();
        }
    }

    /// <summary>
    /// Drains the shared dirty queue oldest first, and only after the database has loaded; each
    /// player is removed once it has been applied.
    /// </summary>
    private void Update()
    {
        if (SingletonMono<SimpleAudioMgr>.Instance == null) return;
        if (!_resLoaded) return;
        while (StaticDirtyAudioPlayers.Count > 0)
        {
            AudioPlayer player = StaticDirtyAudioPlayers[0];
            PlayAudioPlayer(player);
            StaticDirtyAudioPlayers.RemoveAt(0);
        }
    }

    public static void RegAudioPlayer(AudioPlayer player)
    {
        // A player that is already registered is not added again.
        if (!StaticAudioPlayers.Contains(player))
        {
            StaticAudioPlayers.Add(player);
        }
    }

    public static void UnRegAudioPlayer(AudioPlayer player)
    {
        if (StaticAudioPlayers.Contains(player))
        {
            StaticAudioPlayers.Remove(player);
        }
    }

    public static void SetDirty(AudioPlayer player)
    {
        if (StaticDirtyAudioPlayers == null)
        {
            StaticDirtyAudioPlayers = new List<AudioPlayer>();
        }

        // Dirty is set only when the player is newly queued; a player already waiting keeps its
        // flags, so SetPropertyDirty after SetDirty before the next Update leaves propertyDirty
        // false.
        if (!StaticDirtyAudioPlayers.Contains(player))
        {
            player.Dirty = true;
            StaticDirtyAudioPlayers.Add(player);
        }
    }

    public static void SetPropertyDirty(AudioPlayer player)
    {
        if (StaticDirtyAudioPlayers == null)
        {
            StaticDirtyAudioPlayers = new List<AudioPlayer>();
        }

        if (!StaticDirtyAudioPlayers.Contains(player))
        {
            player.propertyDirty = true;
            player.Dirty = true;
            StaticDirtyAudioPlayers.Add(player);
        }
    }

    public static void PlayAudioPlayer(AudioPlayer player)
    {
        if (SimpleAudioMgr.Instance == null) return;
        if (!player.Dirty) return;
        // When propertyDirty is set, only loop, volume and mute are pushed, and PlayerState is not
        // acted on in that pass.
        if (!player.propertyDirty)
        {
            switch (player.PlayerState)
            {
                case AudioPlayerState.Stopped:
                    SimpleAudioMgr.Instance.Stop(player.trackType, player.SoundIndex);
                    player.SoundIndex = -1;
                    break;
                case AudioPlayerState.Playing:
                    // With a fixed channel, the channel used before is stopped ahead of replaying;
                    // with channel -1 the new sound goes to the next round-robin channel while the
                    // old one keeps playing.
                    if (player.channel >= 0 && player.SoundIndex >= 0)
                    {
                        SimpleAudioMgr.Instance.Stop(player.trackType, player.SoundIndex);
                    }

                    // Stores the channel actually used, so later Stop, Pause and property updates
                    // reach it.
                    player.SoundIndex = SimpleAudioMgr.Instance.Play(player.trackType, player.channel,
                        player.audioKey, player.delay, player.volume, player.loop);
                    break;
                case AudioPlayerState.Paused:
                    SimpleAudioMgr.Instance.Pause(player.trackType, player.SoundIndex, true);
                    break;
                case AudioPlayerState.UnPaused:
                    SimpleAudioMgr.Instance.Pause(player.trackType, player.SoundIndex, false);
                    break;
            }
        }
        else
        {
            // Properties are pushed only while the player is bound to a channel.
            if (player.SoundIndex >= 0)
            {
                SimpleAudioMgr.Instance.SetLoop(player.trackType, player.SoundIndex, player.loop);
                SimpleAudioMgr.Instance.SetVolume(player.trackType, player.SoundIndex, player.volume);
                SimpleAudioMgr.Instance.Mute(player.trackType, player.SoundIndex, player.mute);
            }
        }

        // Both flags are cleared even when nothing was applied.
        player.Dirty = false;
        player.propertyDirty = false;
    }

    #region 快捷操作

    /// <summary>
    /// 播放声音,使用顺序播放模式
    /// </summary>
    /// <param name="name"></param>
    /// <param name="delay"></param>
    /// <param name="volume"></param>
    /// <param name="loop"></param>
    /// <returns></returns>
    public int PlaySound(string name, float delay = 0f, float volume = 1f, bool loop = false)
    {
        AudioClip clip = GetAudio(TrackType.Sound, name);
        // Plays on the next round-robin channel and returns its index.
        return SoundTracks.Play(clip, delay, volume, loop);
    }

    public int PlayMusic(string name, float delay = 0f, float volume = 1f, bool loop = true)
    {
        AudioClip clip = GetAudio(TrackType.Music, name);
        // Music always uses channel 0, so a new piece replaces whatever is playing there.
        MusicTracks.Play(0, clip, delay, volume, loop);
        return 0;
    }

    public int PlaySfx(string name, float delay = 0f, float volume = 1f, bool loop = false)
    {
        AudioClip clip = GetAudio(TrackType.Sfx, name);
        if (SfxTracks != null)
        {
            return SfxTracks.Play(clip, delay, volume, loop);
        }

        // -1 when no Sfx track exists, for example before the database has loaded.
        return -1;
    }

    public void StopSound()
    {
        // Stops only the channel last chosen by round-robin, not every sound channel.
        SoundTracks.Stop();
    }

    public void StopMusic()
    {
        MusicTracks.Stop(0);
    }

    public void PauseMusic(bool value = true)
    {
        MusicTracks.Pause(0, value);
    }

    public void StopSfx()
    {
        SfxTracks.Stop();
    }

    public void StopSfx(int index)
    {
        SfxTracks.Stop(index);
    }

    public void PauseSfx(int index, bool value = true)
    {
        SfxTracks.Pause(index, value);
    }

    public void MuteMusic(bool mute)
    {
        // Uses the same changed-state rule as Mute(TrackType, bool), keeping the group's MuteMusic
        // bit in step with the track.
        MuteState(TrackMuteState.MuteMusic, mute != MusicTracks.IsMute());
        MusicTracks.Mute(mute);
    }

    public void MuteSound(bool mute)
    {
        MuteState(TrackMuteState.MuteSound, mute != SoundTracks.IsMute());
        SoundTracks.Mute(mute);
    }

    public void MuteSfx(bool mute)
    {
        MuteState(TrackMuteState.MuteSfx, mute != SfxTracks.IsMute());
        SfxTracks.Mute(mute);
    }

    public void MusicReverseMute()
    {
        // Always toggles, matching the flip that ReverseMute makes on the track.
        MuteState(TrackMuteState.MuteMusic, true);
        MusicTracks.ReverseMute();
    }

    public void SoundReverseMute()
    {
        MuteState(TrackMuteState.MuteSound, true);
        SoundTracks.ReverseMute();
    }

    public void SfxReverseMute()
    {
        MuteState(TrackMuteState.MuteSfx, true);
        SfxTracks.ReverseMute();
    }

    public bool IsSoundMute()
    {
        // Reports the track-wide flag, not the state of individual channels.
        return SoundTracks.IsMute();
    }

    public bool IsMusicMute()
    {
        return MusicTracks.IsMute();
    }

    public bool IsSfxMute()
    {
        return SfxTracks.IsMute();
    }

    #endregion
}
