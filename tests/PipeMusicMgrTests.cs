/*
 * Tests the sound-through-media game. The player picks a medium and holds a record button to
 * capture a voice clip, then the game shows a travel time and plays the clip back before moving
 * on. The first test runs all four media in order, checking the toggle choice, the minimum hold,
 * the timer text and the playback. The second checks that holding the button with no microphone
 * device neither blocks nor stops the game. Each test sets the ui field before Hold uses it.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Visitor;

public class PipeMusicMgrTests : EngineTest
{
    private Transform ui;

    /// Holds the record button for the given time, then lets go.
    private void Hold(float seconds)
    {
        // The record button is driven by pointer down and up on its EventTrigger, not by a click.
        EventTrigger button = ui.RenvaDexFindChild<EventTrigger>("RecordPlaneBut");
        button.OnPointerDown(new PointerEventData());
        EngineLoop.Run(seconds);
        button.OnPointerUp(new PointerEventData());
    }

    [Fact]
    public void EachMediumCarriesARecordedVoiceForItsTravelTimeThenTheFinishPage()
    {
        App.OpenGame("PipeMusicMgr");
        Assert.True(Permission.HasUserAuthorizedPermission(Permission.Microphone));
        ui = Object.FindObjectOfType<PipeMusicMgr>().transform;
        AudioSource playback = SoundRecording.instance.GetComponent<AudioSource>();
        Click(ui, "page_1_InteractExit");
        // Confirming with nothing chosen must leave the selection page up.
        Click(ui, "page_2_SelectAffirmBut");
        Assert.True(Shown(ui, "page_2_Select"));

        string[] toggles = { "DaLiShi", "HaiShui", "KongQI", "ZhenKong" };
        string[] names = { "大理石", "海水", "空气", "真空" };
        // Expected final travel time per medium, in the same order as toggles and names.
        string[] times = { "0.26s", "0.65s", "2.94s", "0.00s" };
        for (int m = 0; m < 4; m++)
        {
            Assert.True(Shown(ui, "page_2_Select") && TitlePad());
            Toggle seawater = ui.RenvaDexToggleFindChild("HaiShuiTog");
            if (m == 0)
            {
                // On the first pass seawater is clicked and then marble, which must switch
                // seawater off. On the second pass seawater is the chosen one and stays on.
                seawater.OnPointerClick(new PointerEventData());
            }
            ui.RenvaDexToggleFindChild(toggles[m] + "Tog").OnPointerClick(new PointerEventData());
            Assert.Equal(m == 1, seawater.isOn);
            Click(ui, "page_2_SelectAffirmBut");
            Assert.False(Shown(ui, "page_2_Select"));
            Assert.True(Shown(ui, "page_3_Interaction") && Shown(ui, "RecordButton"));
            // The chosen medium's NoActivate marker is shown once its round starts.
            Assert.True(ui.RenvaDexFindChild(toggles[m] + "NoActivate").gameObject.activeSelf);
            Assert.Equal(names[m], Text(ui, "NameOfTheMediumText"));
            Assert.Equal(names[m], ui.RenvaDexImageFindChild("Mediums_3").sprite.name);
            if (m == 0)
            {
                // A 0.9 s hold is too short: the record button comes back with no recording
                // animation, and the microphone is not recording.
                Hold(0.9f);
                Assert.True(Shown(ui, "RecordButton"));
                Assert.False(Shown(ui, "RecordAnim") || Microphone.IsRecording(null));
            }
            // A 1.1 s hold is long enough, and the clip named "Microphone" ends up in the playback
            // source.
            Hold(1.1f);
            Assert.False(Microphone.IsRecording(null));
            Assert.Equal("Microphone", playback.clip.name);
            Assert.True(Shown(ui, "TimePlane") && Shown(ui, "RecordAnim"));
            // Vacuum, index 3, has no timer handle; its time never leaves 0.00s and nothing plays.
            Assert.Equal(m < 3, Shown(ui, "TimeHandle"));
            // At 2.5 s the timer for the first three media shows neither zero nor its final value.
            // By 5.1 s it has reached the final value and the play page is up.
            EngineLoop.Run(2.5f);
            Assert.Equal(m < 3, Text(ui, "TimeText") != "0.00s" && Text(ui, "TimeText") != times[m]);
            EngineLoop.Run(2.6f);
            Assert.Equal(times[m], Text(ui, "TimeText"));
            Assert.False(Shown(ui, "page_3_Interaction"));
            Assert.True(Shown(ui, "page_4_Play"));
            Assert.Equal(m < 3, playback.isPlaying);
            Click(ui, "confirm_4");
        }
        Assert.False(TitlePad());
        Assert.True(Shown(ui, "page_5_Finish"));
    }

    [Fact]
    public void WithoutAMicrophoneHoldingTheRecordButtonLeavesTheGameRunning()
    {
        // An empty device list means no microphone exists.
        Microphone.devices = new string[0];
        App.OpenGame("PipeMusicMgr");
        ui = Object.FindObjectOfType<PipeMusicMgr>().transform;
        Click(ui, "page_1_InteractExit");
        ui.RenvaDexToggleFindChild("DaLiShiTog").OnPointerClick(new PointerEventData());
        Click(ui, "page_2_SelectAffirmBut");

        EventTrigger button = ui.RenvaDexFindChild<EventTrigger>("RecordPlaneBut");
        // Pointer down runs on a worker task and must return within five seconds, so a missing
        // device must not block it.
        Assert.True(Task.Run(() => button.OnPointerDown(new PointerEventData())).Wait(5000));
        EngineLoop.Run(1.1f);
        button.OnPointerUp(new PointerEventData());
        // The round still runs out its time and reaches the play page.
        EngineLoop.Run(5.1f);
        Assert.True(Shown(ui, "page_4_Play"));
    }
}
