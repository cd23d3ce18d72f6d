/*
 * Each frame, scales the object uniformly to amplitude × maxScale + startScale, using
 * AmplitudeBuffer when useBuffer is set. For example, amplitude 0.5, maxScale 2 and startScale 1
 * give a scale of 2.
 */
using Runningtap;
using UnityEngine;

public class ScaleOnAmplitude: MonoBehaviour {
    public AnalyzeAudio audioData;
    public bool useBuffer;
    public float startScale, maxScale;
    void Update() {
        float scaleValue = audioData.Amplitude * maxScale + startScale;
        float bufferScaleValue = audioData.AmplitudeBuffer * maxScale + startScale;

        if (!useBuffer) {
            transform.localScale = new Vector3(1, 1, 1) * scaleValue;
        } else {
            transform.localScale = new Vector3(1, 1, 1) * bufferScaleValue;
        }
    }
}
