/*
 * Plays exhibit 12 to its end screen. After the title closes, the four hotspots are tapped in
 * order, and each tap's sound, decibel tip and hotspot hiding are checked. Between taps the test
 * checks what the scene brings next: the cicada, the noise button whose pop-up starts the car, and
 * the man with his chat. The last checks are the man's animation and the end screen.
 */
using System.Linq;
using DragonBones;
using TMPro;
using UnityEngine;
using Xunit;
using ZENRARO;
using static Visitor;

public class AR_12Tests : EngineTest
{
    private AR_12_Contro c;

    /// Taps hotspot i: its sound plays and the tip shows its decibels; then the scene runs on.
    private void Tap(int spot, string sound, string dB, float then)
    {
        Assert.True(c.hopPointParent.GetChild(spot).gameObject.activeSelf);
        Click(c.hopPointParent.GetChild(spot));
        // Sound and tip are checked 0.15 s after the click; then the scene runs for then seconds
        // before the next hotspot.
        EngineLoop.Run(0.15f);
        Assert.Contains("Sfx0:" + sound, ToolkitHost.Playing());
        Assert.Equal("声波分贝数值：" + dB, c.tips.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.False(c.hopPointParent.GetChild(spot).gameObject.activeSelf);
        EngineLoop.Run(then);
    }

    [Fact]
    public void CloudCicadaCarAndManEachSoundTheirDecibelsThenTheEndScreenOpens()
    {
        App.Open(12);
        c = Object.FindObjectOfType<AR_12_Contro>();
        Transform spots = c.hopPointParent;
        Assert.Equal(Vector3.one, c.popTitle.GetChild(0).localScale);
        // No hotspot, and none of car, person or chan, shows before the title is closed.
        Assert.True(Enumerable.Range(0, 4).All(i => !spots.GetChild(i).gameObject.activeSelf));
        Assert.False(c.car.activeSelf || c.person.activeSelf || c.chan.activeSelf);

        Click(c.popTitle.GetChild(0).GetChild(1));
        Tap(0, "风吹树叶", "20dB", 5.5f);
        Assert.True(c.chan.activeSelf);
        Assert.Equal(1.5f, c.scenery.transform.localScale.x, 3);
        Tap(1, "蝉的叫声", "100dB", 5f);
        Assert.Equal(1f, c.tip2.GetComponent<TextMeshProUGUI>().color.a, 3);

        Assert.True(c.zaoYinBtn.gameObject.activeSelf);
        Click(c.zaoYinBtn.transform);
        Assert.True(c.pop2.gameObject.activeSelf);
        Click(c.pop2.GetChild(0).GetChild(1));
        Assert.False(c.pop2.gameObject.activeSelf || c.chan.activeSelf || c.zaoYinBtn.gameObject.activeSelf);
        // The car and its acceleration sound start within 1.1 s of closing pop2, and the sound has
        // ended 1 s later.
        EngineLoop.Run(1.1f);
        Assert.True(c.car.activeSelf);
        Assert.Contains("Sfx0:汽车加速音效", ToolkitHost.Playing());
        EngineLoop.Run(1f);
        Assert.DoesNotContain("Sfx0:汽车加速音效", ToolkitHost.Playing());

        Tap(2, "汽车喇叭", "90dB", 7f);
        Assert.True(c.person.activeSelf && c.chat.activeSelf);
        Tap(3, "男声哇哦", "60dB", 0.5f);
        UnityArmatureComponent man = c.person.GetComponent<UnityArmatureComponent>();
        Assert.True(man.enabled && man.animation.isPlaying);
        Assert.Equal("newAnimation", man.animation.lastAnimationState.name);
        // 0.65 s after the last tap the end screen is not yet at full scale; 3.4 s later it is.
        Assert.NotEqual(Vector3.one, Game_End.Instance.transform.localScale);
        EngineLoop.Run(3.4f);
        Assert.Equal(Vector3.one, Game_End.Instance.transform.localScale);
        Assert.Contains("游戏胜利", Visitor.Playing());
    }
}
