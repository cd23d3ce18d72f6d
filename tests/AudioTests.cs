/*
 * Exercises SimpleAudioMgr and AudioPlayer against an audio database of three clips, registered
 * under the addressable key "AudioDB". Tests either take the singleton through Start or build a
 * manager in group 7 to check the static per-group mute states. Channel looks up a source by track
 * and then by channel index.
 */
using Supyrb;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

public class AudioTests : EngineTest
{
    private SimpleAudioMgr _audio;

    public AudioTests()
    {
        // Registering the database in the constructor lets the manager in every test find the
        // clips when it loads its tracks.
        Addressables.Register("AudioDB", Host.AudioDatabase("点击", "提示", "背景"));
    }

    private void Start()
    {
        _audio = SimpleAudioMgr.Instance;
        // One step lets the manager load its tracks before anything is played.
        EngineLoop.Step(0.02f);
    }

    private AudioSource Channel(TrackType track, int channel)
    {
        return _audio.GetTrack(track).GetTrack(channel);
    }

    [Fact]
    public void ClipsPlayByKeyOnFreeChannelsUntilStopped()
    {
        Start();
        // The Sfx track has a fourth channel, Sfx3.
        Assert.NotNull(_audio.transform.Find("Sfx3"));
        // Two clips at once on the Sound track take channels 1 and 2, and music takes channel 0.
        // The sfx call's channel is kept so that its 0.3 volume can be checked.
        Assert.Equal(1, _audio.PlaySound("点击"));
        Assert.Equal(2, _audio.PlaySound("提示"));
        Assert.Equal(0, _audio.PlayMusic("背景"));
        int sfx = _audio.PlaySfx("点击", 0.5f, 0.3f, true);
        EngineLoop.Run(0.6f);
        Assert.Equal("提示", Channel(TrackType.Sound, 2).clip.name);
        Assert.True(Channel(TrackType.Music, 0).isPlaying && Channel(TrackType.Music, 0).loop);
        Assert.True(Channel(TrackType.Sfx, sfx).isPlaying);
        Assert.Equal(0.3f, Channel(TrackType.Sfx, sfx).volume);
        Assert.Equal(2, _audio.PlaySfx("提示"));

        _audio.PauseMusic();
        Assert.False(Channel(TrackType.Music, 0).isPlaying);
        // After StopAll, unpausing music does not restart it, so every checked channel stays
        // silent.
        _audio.StopAll();
        _audio.PauseMusic(false);
        Assert.False(Channel(TrackType.Music, 0).isPlaying || Channel(TrackType.Sfx, sfx).isPlaying || Channel(TrackType.Sound, 1).isPlaying);
    }

    [Fact]
    public void MuteSignalMutesEveryTrackAndAGroupKeepsItsMutes()
    {
        EngineLoop.Build(() =>
        {
            _audio = new GameObject("Audio").AddComponent<SimpleAudioMgr>();
            _audio.inGroup = true;
            _audio.groupId = 7;
        });
        EngineLoop.Step(0.02f);
        _ = GameMain.Instance;
        // The mute signal mutes all three tracks, down to each channel such as Sfx3; dispatching
        // false unmutes them.
        Signals.Get<MuteMusicSignal>().Dispatch(true);
        Assert.True(_audio.IsMusicMute() && _audio.IsSfxMute() && _audio.IsSoundMute());
        Assert.True(Channel(TrackType.Sfx, 3).mute);
        Signals.Get<MuteMusicSignal>().Dispatch(false);
        Assert.False(Channel(TrackType.Music, 0).mute);

        _audio.MuteSfx(true);
        // Muting Sfx twice leaves group 7's state at MuteSfx, so the call does not toggle.
        _audio.MuteSfx(true);
        Assert.Equal(TrackMuteState.MuteSfx, SimpleAudioMgr.StaticAudioStates[7]);
        // A track unmuted directly while the manager is disabled gets group 7's stored MuteSfx
        // back when the manager is enabled again.
        _audio.enabled = false;
        _audio.GetTrack(TrackType.Sfx).Mute(false);
        _audio.enabled = true;
        Assert.True(_audio.IsSfxMute());
        Assert.False(_audio.IsMusicMute());
    }

    [Fact]
    public void AGroupedManagerEnabledBeforeItsTracksLoadTakesTheGroupsMutes()
    {
        // The group's state is set before the manager exists. On its first enable the manager
        // takes MuteMusic from the group and leaves the stored state unchanged.
        SimpleAudioMgr.StaticAudioStates[7] = TrackMuteState.MuteMusic;
        EngineLoop.Build(() =>
        {
            _audio = new GameObject("Audio").AddComponent<SimpleAudioMgr>();
            _audio.inGroup = true;
            _audio.groupId = 7;
        });
        EngineLoop.Step(0.02f);
        Assert.True(_audio.IsMusicMute());
        Assert.False(_audio.IsSfxMute());
        Assert.Equal(TrackMuteState.MuteMusic, SimpleAudioMgr.StaticAudioStates[7]);
    }

    [Fact]
    public void PlayerRequestsReachItsChannelOnTheNextUpdate()
    {
        Start();
        AudioPlayer player = null;
        EngineLoop.Build(() =>
        {
            player = new GameObject("Player").AddComponent<AudioPlayer>();
            player.trackType = TrackType.Sfx;
            player.audioKey = "提示";
            player.channel = 3;
            player.playOnEnable = true;
        });
        // A player's requests reach its channel on the next update, which is why each call below
        // is followed by a step.
        EngineLoop.Step(0.02f);
        AudioSource source = Channel(TrackType.Sfx, 3);
        Assert.True(source.isPlaying);
        Assert.Equal("提示", source.clip.name);

        player.SetVolume(0.5f);
        EngineLoop.Step(0.02f);
        player.SetMute(true);
        EngineLoop.Step(0.02f);
        player.SetLoop(true);
        EngineLoop.Step(0.02f);
        Assert.True(source.volume == 0.5f && source.mute && source.loop);
        player.Pause();
        EngineLoop.Step(0.02f);
        Assert.False(source.isPlaying);
        player.UnPause();
        EngineLoop.Step(0.02f);
        Assert.True(source.isPlaying);
        player.gameObject.SetActive(false);
        EngineLoop.Step(0.02f);
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void APlayerThatNeverPlayedLeavesOtherSoundsAlone()
    {
        Start();
        AudioPlayer silent = null;
        EngineLoop.Build(() =>
        {
            silent = new GameObject("Silent").AddComponent<AudioPlayer>();
            silent.trackType = TrackType.Music;
        });
        _audio.PlayMusic("背景");
        // Disabling a player that never played must not stop the music already on channel 0.
        silent.gameObject.SetActive(false);
        EngineLoop.Step(0.02f);
        Assert.True(Channel(TrackType.Music, 0).isPlaying);
    }
}
