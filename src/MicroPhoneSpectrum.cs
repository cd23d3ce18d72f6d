/*
 * Feeds the spectrum from live microphone input: on enable it waits for microphone permission,
 * then starts a looping recording on the first device. Each spectrum update replays the recording
 * from just behind the microphone's write position through audioSource and reads its spectrum, or
 * reads the AudioListener spectrum when no audioSource is set. A static helper renders any clip's
 * waveform into a texture.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Android;

public class MicroPhoneSpectrum : AudioSpectrum
{
    public int Samplerate = 44100;
    /// <summary>
    /// Length of the looping recording buffer in seconds.
    /// </summary>
    public int MicSecond = 999;
    public bool playOnEnable = true;

    private AudioClip micRecord; // Microphone record audio object.
    private string device; // Microphone available device like physical devices.

    void OnEnable()
    {
        if (playOnEnable)
        {
            StartCoroutine(StartRecordWhenPermitted());
        }
    }

    // Recording starts once the microphone permission is granted, which a first launch asks for.
    IEnumerator StartRecordWhenPermitted()
    {
        // WaitUntil checks every frame, so recording starts on the frame the permission turns
        // granted.
        if (!Permission.HasUserAuthorizedPermission(Permission.Microphone))
        {
            Permission.RequestUserPermission(Permission.Microphone);
            yield return new WaitUntil(() => Permission.HasUserAuthorizedPermission(Permission.Microphone));
        }
        StartRecordAudio();
    }

    // Get the available microphone
    private void GetMicrophoneDevice()
    {        
        if (!Permission.HasUserAuthorizedPermission(Permission.Microphone))
        {
            Permission.RequestUserPermission(Permission.Microphone);
        }
        string[] devices = Microphone.devices;
        if (devices.Length == 0)
        {
            Debug.LogError("Can not find microphone");
            return;
        }

        device = devices[0]; // Get the first available microphone.

        Debug.Log(device);
    }


    public AudioClip GetClip()
    {
        return micRecord;
    }

    protected override void UpdateSpectrum()
    {
        if (audioSource != null)
        {
            // Playback starts numberOfSamples behind the write position, e.g. position 44100 with
            // 1024 gives 43076. A result of zero or less, as near the start of the buffer, skips
            // this update.
            int clipPosition = Microphone.GetPosition(device) - numberOfSamples;

            if (clipPosition > 0 && micRecord != null)
            {
                audioSource.clip = micRecord;
                audioSource.timeSamples = clipPosition;
                audioSource.Play();
                // Reads channel 0 with a Blackman window.
                audioSource.GetSpectrumData(rawSpectrum, 0, FFTWindow.Blackman);
            }
        }
        else
        {
             AudioListener.GetSpectrumData(rawSpectrum, 0, FFTWindow.Blackman);
        }
    }

    public void StartRecordAudio()
    {
        GetMicrophoneDevice();
        // true makes the clip loop, so recording keeps going past MicSecond by overwriting its
        // oldest samples.
        micRecord = Microphone.Start(device, true, MicSecond, Samplerate);
    }

    public void StopRecordAudio()
    {
        GetMicrophoneDevice();
        if (!Microphone.IsRecording(device))
            return;
        Microphone.End(null);
        if (audioSource != null)
            audioSource.Stop();
    }

    public void PlayRecordAudio()
    {
        GetMicrophoneDevice();
        // Playback is refused while recording and when no clip is assigned; otherwise the clip
        // plays once, unmuted.
        if (Microphone.IsRecording(device))
            return;

        if (audioSource.clip == null)
            return;

        audioSource.mute = false;
        audioSource.loop = false;
        audioSource.Play();
    }

    public static Texture2D BakeAudioWaveform(AudioClip _clip)
    {
        
        int step = 60; // average per how many samples, 
        int width = 1920; // canvas width, 
        int height = 200; // canvas height, 
        Color backColor = Color.black; // background color
        Color waveformColor = Color.green;
        // step becomes samples per bucket: a 44100 Hz clip gives 44100 / 60 = 735, i.e. 60 buckets
        // per second of mono audio.
        step = _clip.frequency / step;
        // Channels are interleaved in samples, so with stereo each bucket mixes both channels and
        // spans half the time.
        float[] samples = new float[_clip.samples * _clip.channels];
        _clip.GetData(samples, 0);
        // Samples left over after the last full bucket are ignored.
        float[] packagedSamples = new float[samples.Length / step]; // wave samples per step
        // Area of each wave
        float maximumAmp = 0f;
        float minimumAmp = 0f;
        bool maxFlag = false;
        // Recalculate the wave area of each step, 
        // sort minimumAmp maximumAmp, 
        // calculate maximum zoom scale

        for (int i = 0; i < packagedSamples.Length; i++)
        {
            packagedSamples[i] = 0;
            for (int j = 0; j < step; j++)
            {
                // Each bucket holds the summed absolute amplitude of its samples.
                packagedSamples[i] += Mathf.Abs(samples[i * step + j]);
            }
            if (!maxFlag)
            {
                minimumAmp = packagedSamples[i];
                maximumAmp = packagedSamples[i];
                maxFlag = true;
            }
            else
            {
                if (packagedSamples[i] < minimumAmp)
                {
                    minimumAmp = packagedSamples[i];
                }
                if (packagedSamples[i] > maximumAmp)
                {
                    maximumAmp = packagedSamples[i];
                }
            }
        }

        
        Color[] blank = new Color[width * height];
        Texture2D texture = new Texture2D(width, height);
        for (int i = 0; i < blank.Length; ++i){
            blank[i] = backColor;
        }
        texture.SetPixels(blank, 0);

        // A 10 s mono 44100 Hz clip makes 600 buckets, so xScale is 1920 / 600 = 3.2 and the
        // buckets land on columns 0, 3, 6, 9, 12 and onward.
        float xScale = (float)width / packagedSamples.Length;
        int halfHeight = height / 2;
        float yScale = 1f;
        // Sums larger than half the height are scaled down so the tallest bar just fits, and
        // smaller ones are drawn at their raw value.
        if (maximumAmp > halfHeight)
        {
            yScale = halfHeight / maximumAmp;
        }        
        for (int i = 0; i < packagedSamples.Length; ++i) {           
            // draw a line 
            int x = (int)(i * xScale);
            int lineLength = (int)(packagedSamples[i] * yScale);
            int y0 = halfHeight - lineLength;
            int y1 = halfHeight + lineLength;
            // Each bar spans lineLength pixels above and below the centre row.
            for (int j = y0; j <= y1; j++)
            {
                texture.SetPixel(x, j, waveformColor);
            }
        }
        // Apply uploads the pixel changes, so the texture can be drawn.
        texture.Apply();
 
        return texture; 
    }

}
