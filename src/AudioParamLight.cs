/*
 * Drives the attached light's intensity from one band of the AnalyzeAudio buffer, mapping a level
 * of 0 to minBrightness and 1 to maxBrightness, so 0.5 with 0 and 10 gives 5.
 */
using UnityEngine;
using Runningtap;

[RequireComponent(typeof(Light))]
public class AudioParamLight : MonoBehaviour
{
    public AnalyzeAudio audioData;
    public float minBrightness;
    public float maxBrightness = 10f;
    public int band = 4;

    private Light myLight;

    // Use this for initialization
    void Start()
    {
        myLight = GetComponent<Light>();
    }

    // Update is called once per frame
    void Update()
    {            
        myLight.intensity = audioData.AudioBandBuffer[band] * (maxBrightness - minBrightness) + minBrightness;
    }
}
