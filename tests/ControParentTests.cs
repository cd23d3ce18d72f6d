/*
 * Checks ControParent's routing of sounds. Click and tip cues go to audioPlayer1 on Sound channels
 * 1 and 2. PlaySound goes to audioPlayer2 on Sfx channel 0, where each new key replaces the clip
 * before it. ToolkitHost.Playing lists the active channel:clip pairs after a step.
 */
using UnityEngine;
using Xunit;

public class ControParentTests : EngineTest
{
    [Fact]
    public void CuesPlayOnTheFirstPlayerAndKeyedSoundsReplaceEachOtherOnTheSecond()
    {
        ToolkitHost.Audio("点击", "提示", "钟声", "鸟鸣");
        ControParent contro = null;
        EngineLoop.Build(() =>
        {
            contro = new GameObject("Contro").AddComponent<ControParent>();
            contro.audioPlayer1 = new GameObject("ap1").AddComponent<AudioPlayer>();
            contro.audioPlayer2 = new GameObject("ap2").AddComponent<AudioPlayer>();
            contro.audioPlayer2.trackType = TrackType.Sfx;
            contro.audioPlayer2.channel = 0;
        });

        contro.PlayClick();
        contro.PlaySound("钟声");
        EngineLoop.Step(0.02f);
        Assert.Equal(new[] { "Sfx0:钟声", "Sound1:点击" }, ToolkitHost.Playing());
        contro.PlayTips();
        contro.PlaySound("鸟鸣");
        EngineLoop.Step(0.02f);
        Assert.Equal(new[] { "Sfx0:鸟鸣", "Sound1:点击", "Sound2:提示" }, ToolkitHost.Playing());
    }
}
