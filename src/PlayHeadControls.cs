/*
 * Keeps a slider in step with the AudioSource's play position measured in interleaved samples
 * (seconds × frequency × channels). For example, 2.5 s at 44100 Hz stereo is 220500. Scrub
 * converts the slider value back to seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayHeadControls : MonoBehaviour {
    public AudioSource audioSource;
    public Slider slider;

    void Start() {
        slider.minValue = 0;
        slider.maxValue = (audioSource.clip.length * audioSource.clip.frequency * audioSource.clip.channels)- 1;
    }

    void Update() {
        slider.value = (audioSource.time * audioSource.clip.frequency * audioSource.clip.channels);
    }

    public void Scrub() {
        audioSource.time = slider.value / (audioSource.clip.frequency * audioSource.clip.channels);
    }
}
