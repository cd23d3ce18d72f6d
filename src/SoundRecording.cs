using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundRecording : MonoBehaviour
{
    private AudioSource _audio;
    public static SoundRecording instance { get; private set; }

    private void Awake() => instance = this;

    private void Start() => _audio = GetComponent<AudioSource>();

    /// <summary>
    /// 开始录音
    /// </summary>
    public void StartRecorde()
    {
        Debug.Log("开始录音");
        _audio.Stop();
        // Null picks the default device; the non-looping clip holds at most 300 s × 44100 Hz =
        // 13,230,000 samples.
        _audio.clip = Microphone.Start(null, false, 300, 44100);
        // Spins until the default microphone has written its first sample, so recording has begun
        // before returning; a recording that did not start (no microphone, or not permitted)
        // ends the wait.
        while (Microphone.IsRecording(null) && Microphone.GetPosition(null) <= 0) { }
    }
    /// <summary>
    /// 停止录音
    /// </summary>
    public void StopRecorde()
    {
        Debug.Log("录音结束");
        if (Microphone.IsRecording(null))
        {
            Microphone.End(null);
        }
    }

    /// <summary>
    /// 播放录音
    /// </summary>
    public void PlayAudio()
    {
        _audio.Play();
    }
}
