/*
 * One test walks lesson 18 from its title pop to the end page. Each of the six objects is tapped
 * in turn: only its own name and brain marker may show, its board page opens from the brain
 * marker, and closing the board marks it complete and disables its button. Some objects add their
 * own effect: an animation, a shown image, the earphone music with the background muted, or a
 * larger figure whose head is placed at the brain marker. After the sixth object, Enter leads to
 * the brain page, where one region is pressed before the end page opens.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENRARO;
using static Visitor;

public class AR_18Tests : EngineTest
{
    /// <summary>
    /// Single throws when no source or more than one plays the background clip, so each read of
    /// Music also checks that exactly one such source plays.
    /// </summary>
    private static AudioSource Music => Object.FindObjectsOfType<AudioSource>().Single(s => s.isPlaying && s.clip.name == "背景音乐");

    [Fact]
    public void EachObjectShowsItsReactionNameAndBrainRegionWhoseBoardMarksItDoneThenTheBrainPageLeadsToTheEnd()
    {
        App.Open(18);
        Transform man = Object.FindObjectOfType<AR_18_UIContro>().man.transform;
        Assert.Equal(Vector3.one, Ui.Find("UIContro/Objects/PopTitle").localScale);
        Assert.False(man.gameObject.activeSelf);
        Click("UIContro/Objects/PopTitle/Panel/Close");
        EngineLoop.Run(1.5f);
        // After 1.5 s the object buttons are faded fully in and the figure and circle show.
        Assert.Equal(1f, Get<CanvasGroup>("UIContro/Objects/Buttons").alpha);
        Assert.True(man.gameObject.activeSelf && Shown("UIContro/Objects/Circle"));
        Assert.Equal(0.74f, Music.volume);

        string[] objects = { "Painting", "Flower", "Towel", "Cake", "Ear", "Balance" };
        for (int i = 0; i < objects.Length; i++)
        {
            Click("UIContro/Objects/Buttons/" + objects[i]);
            // Another object waits until this one is done.
            Click("UIContro/Objects/Buttons/" + objects[(i + 1) % 6]);
            EngineLoop.Step(0.02f);
            // Only the fifth object, Ear, starts the earphone clip, one short step after its tap.
            Assert.Equal(i == 4, Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip.name == "耳机音乐"));
            EngineLoop.Run(1.3f);
            for (int j = 0; j < objects.Length; j++)
            {
                // Only the tapped object's name and brain marker may show: at i = 2 only the Towel
                // entries are shown, and the other five are hidden.
                Assert.Equal(i == j, Shown("UIContro/Objects/ShowName/" + objects[j]));
                Assert.Equal(i == j, Shown("UIContro/Objects/PosBrain/" + objects[j]));
            }
            Click("UIContro/Objects/PosBrain");
            EngineLoop.Run(0.6f);
            Assert.True(Shown("UIContro/Objects/Board/Pages/" + objects[i]));
            switch (objects[i])
            {
                case "Painting":
                    Assert.Equal("hua", Get<UnityArmatureComponent>("UIContro/Objects/Hua").animation.lastAnimationState.name);
                    break;
                case "Flower":
                    Assert.True(Shown("UIContro/Objects/Fen"));
                    break;
                case "Ear":
                    Assert.True(Shown("UIContro/Objects/Earpods"));
                    // While the earpods show, the background music is silent.
                    Assert.Equal(0f, Music.volume);
                    break;
                case "Balance":
                    Assert.Equal(Vector3.one * 4f, man.localScale);
                    // Balance scales the figure by 4 and moves it until its head lies on the
                    // screen over the brain marker.
                    Near(Camera.main.WorldToScreenPoint(man.Find("Head").position), Ui.Find("UIContro/Objects/PosBrain").position);
                    break;
            }
            Click("UIContro/Objects/Board/Close");
            EngineLoop.Run(0.6f);
            // A closed board leaves the object's complete mark opaque and its button off, and
            // Enter appears only after the sixth object, i = 5.
            Assert.Equal(1f, Get<Image>("UIContro/Objects/Complete/" + objects[i]).color.a);
            Assert.False(Get<Button>("UIContro/Objects/Buttons/" + objects[i]).interactable);
            Assert.Equal(i == 5, Shown("UIContro/Objects/Enter"));
        }
        // After all six objects the background volume is back and the earphone clip no longer
        // plays.
        Assert.Equal(0.74f, Music.volume);
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "耳机音乐");

        Click("UIContro/Objects/Enter");
        // Enter swaps the object page for the brain page, hides the figure and keeps End hidden
        // until a region is pressed.
        Assert.True(Shown("UIContro/Brain") && !Shown("UIContro/Objects"));
        Assert.False(man.gameObject.activeSelf || Shown("UIContro/Brain/End"));
        Click("UIContro/Brain/Content/Flower");
        // Pressing Flower darkens the brain, shows Flower pressed and Painting normal, and lights
        // only Flower's region.
        Assert.Equal("brainDark", Get<Image>("UIContro/Brain/BrainImg").sprite.name);
        Assert.Equal("FlowerPress", Get<Image>("UIContro/Brain/Content/Flower").sprite.name);
        Assert.Equal("PaintingNormal", Get<Image>("UIContro/Brain/Content/Painting").sprite.name);
        Assert.Equal(1f, Get<Image>("UIContro/Brain/BrainImg/Flower").color.a);
        Assert.Equal(0f, Get<Image>("UIContro/Brain/BrainImg/Painting").color.a);
        Click("UIContro/Brain/End");
        EngineLoop.Run(0.5f);
        Assert.Equal(Vector3.one, Object.FindObjectOfType<Game_End>().transform.localScale);
    }
}
