/*
 * Tests the audio visualisers against real sample data. Tone builds sine clips and Analyser plays
 * one on a looping source. Each test waits half a simulated second, so that AnalyzeAudio has
 * filled its band buffer and amplitude, before comparing a visualiser's output to them. Private
 * fields, and the WaveformRenderer type looked up by name in the game assembly, are reached
 * through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using Runningtap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AudioVisualiserTests : EngineTest
{
    /// A mono clip of one tone.
    private static AudioClip Tone(float hertz, float seconds, int channels = 1)
    {
        AudioClip clip = AudioClip.Create("tone", (int)(44100 * seconds), channels, 44100, false);
        // Samples are interleaved, so i / channels is the frame index and every channel of a frame
        // gets the same value; with 2 channels, samples 0 and 1 both hold frame 0.
        clip.SetData(Enumerable.Range(0, clip.samples * channels).Select(i => (float)Math.Sin(2 * Math.PI * hertz * (i / channels) / 44100)).ToArray(), 0);
        return clip;
    }

    /// An analyser on a source playing a 440 Hz tone: its third octave band (bins 6–13) holds it.
    private static AnalyzeAudio Analyser()
    {
        AnalyzeAudio audio = new GameObject("Audio").AddComponent<AnalyzeAudio>();
        AudioSource source = audio.GetComponent<AudioSource>();
        source.clip = Tone(440, 2);
        source.loop = true;
        source.Play();
        return audio;
    }

    private static void Set(object component, string field, object value)
    {
        // Sets a private instance field by name; a name that matches no field makes GetField
        // return null, and the call then throws.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    [Fact]
    public void BandsOfThePlayingSourceDriveTheLineTheLightAndTheScale()
    {
        AnalyzeAudio audio = null;
        AudioFrequencyLine line = null;
        AudioParamLight light = null;
        ScaleOnAmplitude scale = null;
        EngineLoop.Build(() =>
        {
            audio = Analyser();
            line = new GameObject("Line").AddComponent<AudioFrequencyLine>();
            line.audioData = audio;
            line.barPrefab = EngineLoop.Prefab("Bar", bar => { });
            light = new GameObject("Light").AddComponent<AudioParamLight>();
            light.audioData = audio;
            light.band = 2;
            scale = new GameObject("Scale").AddComponent<ScaleOnAmplitude>();
            scale.audioData = audio;
            scale.startScale = 1;
            scale.maxScale = 2;
        });
        EngineLoop.Run(0.5f);

        // Eight bars, bar_0 to bar_7, run from x −50 to x 50. Each bar's y scale is its band's
        // buffer value × 2 + 1.
        Transform[] bars = Enumerable.Range(0, 8).Select(i => line.transform.Find("bar_" + i)).ToArray();
        Assert.Equal(-50f, bars[0].localPosition.x, 3);
        Assert.Equal(50f, bars[7].localPosition.x, 3);
        Assert.All(Enumerable.Range(0, 8), i => Assert.Equal(audio.AudioBandBuffer[i] * 2 + 1, bars[i].localScale.y, 4));
        // Light intensity is band 2's buffer value × 10. With startScale 1 and maxScale 2, the
        // expected scale is amplitude × 2 + 1.
        Assert.Equal(audio.AudioBandBuffer[2] * 10, light.GetComponent<Light>().intensity, 4);
        Assert.Equal(audio.Amplitude * 2 + 1, scale.transform.localScale.x, 4);
        Assert.True(audio.Amplitude > 0);
    }

    [Fact]
    public void WaveformDrawsTheBandBufferAsALineOf2048Points()
    {
        Type type = typeof(GameMain).Assembly.GetType("WaveformRenderer");
        AnalyzeAudio audio = null;
        Component waveform = null;
        EngineLoop.Build(() =>
        {
            audio = Analyser();
            waveform = new GameObject("Waveform").AddComponent(type);
            Set(waveform, "_input", audio);
        });
        EngineLoop.Run(0.5f);

        // The waveform mesh has 2048 vertices: index 2 sits at x 2/7 with band 2's value, and the
        // last index at x 1 with band 7's value.
        Vector3[] points = ((Mesh)type.GetField("_mesh", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(waveform)).vertices;
        Assert.Equal(2048, points.Length);
        Assert.Equal(new Vector3(2f / 7, audio.AudioBandBuffer[2], 0), points[2]);
        Assert.Equal(new Vector3(1, audio.AudioBandBuffer[7], 0), points[2047]);
    }

    [Fact]
    public void MicrophoneFeedsTheSpectrumAndTheVisualizerBarsFollowItsLevels()
    {
        MicroPhoneSpectrum mic = null;
        Visualizer visualizer = null;
        EngineLoop.Build(() =>
        {
            mic = new GameObject("Mic").AddComponent<MicroPhoneSpectrum>();
            mic.audioSource = mic.gameObject.AddComponent<AudioSource>();
            mic.MicSecond = 2;
            visualizer = new GameObject("Visualizer").AddComponent<Visualizer>();
            visualizer.spectrum = mic;
            visualizer.barPrefab = EngineLoop.Prefab("Bar", bar => { });
        });
        // The recording starts once the visitor has granted the microphone, a frame later.
        EngineLoop.Step(0.02f);
        // The visitor whistles at 5 kHz: bin 232 of 1024, so the second of eight bands.
        mic.GetClip().SetData(Enumerable.Range(0, 88200).Select(i => (float)Math.Sin(2 * Math.PI * 5000 * i / 44100)).ToArray(), 0);
        // 88200 samples fill the 2-second recording at 44100 Hz.
        EngineLoop.Run(0.5f);

        // Passing null checks the default device.
        Assert.True(Microphone.IsRecording(null));
        Assert.Same(mic.GetClip(), mic.audioSource.clip);
        SpectrumBar[] bars = visualizer.GetComponentsInChildren<SpectrumBar>();
        Assert.Equal(8, bars.Length);
        // The 5 kHz tone makes band 1 the loudest. In realtime mode bar 1's y scale equals its
        // level and is more than ten times bar 5's.
        Assert.Equal(1, Array.IndexOf(mic.Levels, mic.Levels.Max()));
        Assert.Equal(mic.Levels[1], bars[1].transform.localScale.y, 5);
        Assert.True(bars[1].transform.localScale.y > 10 * bars[5].transform.localScale.y);

        // A press followed by a release switches every bar to MeanLevel, which stays below the
        // realtime level; the next press switches them all back to Realtime.
        Input.SetMouseButton(0, true);
        EngineLoop.Step(0.02f);
        Input.SetMouseButton(0, false);
        EngineLoop.Step(0.02f);
        Assert.All(bars, b => Assert.Equal(SpectrumBar.BarType.MeanLevel, b.barType));
        Assert.True(bars[1].transform.localScale.y < mic.Levels[1]);
        Input.SetMouseButton(0, true);
        EngineLoop.Step(0.02f);
        Assert.All(bars, b => Assert.Equal(SpectrumBar.BarType.Realtime, b.barType));
    }

    [Fact]
    public void PlayHeadSliderFollowsThePlayPositionAndScrubs()
    {
        PlayHeadControls controls = null;
        EngineLoop.Build(() =>
        {
            controls = new GameObject("PlayHead").AddComponent<PlayHeadControls>();
            controls.audioSource = controls.gameObject.AddComponent<AudioSource>();
            controls.audioSource.clip = Tone(440, 2, 2);
            controls.slider = Host.Ui<Slider>(controls.transform, "Slider");
        });
        controls.audioSource.Play();
        EngineLoop.Run(0.5f);
        // The slider counts interleaved samples, 88200 per second for this 2-second stereo clip,
        // so its maximum is 2 × 88200 − 1 = 176399. After 0.5 s it reads about 44100, and a value
        // of 132300 scrubs to 1.5 s.
        Assert.Equal(176399, controls.slider.maxValue);
        Assert.InRange(controls.slider.value, 0.45f * 88200, 0.55f * 88200);

        controls.slider.value = 88200 * 1.5f;
        controls.Scrub();
        Assert.Equal(1.5f, controls.audioSource.time, 3);
    }
}
