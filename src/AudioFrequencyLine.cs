/*
 * Builds a row of bar instances, one per frequency band of the AnalyzeAudio source, spread evenly
 * across length and centred on this transform, then each frame stretches each bar to its band's
 * buffered level.
 */
using UnityEngine;
using Runningtap;

public class AudioFrequencyLine : MonoBehaviour
{
    public AnalyzeAudio audioData;
    public GameObject barPrefab;
    public float length = 100f;
    public Vector3 startScale = new Vector3(1f, 1f, 1f);
    public float sensitivity = 2.0f;
    public float space;

    private GameObject[] sampleBars;

    void Start()
    {
        sampleBars = new GameObject[audioData.FrequencyBands];
        // With length 100 and 5 bands the spacing is 25, placing bars at -50, -25, 0, 25 and 50,
        // and the value is also stored in space.
        float sampleBarX = space = length / (audioData.FrequencyBands - 1);
        for (int i = 0; i < audioData.FrequencyBands; i++)
        {
            Vector3 position = new Vector3(i * sampleBarX - length / 2, 0, 0);
            GameObject bar = Instantiate(barPrefab, Vector3.zero, Quaternion.identity, transform);
            bar.name = "bar_" + i;
            bar.transform.localPosition = position;
            sampleBars[i] = bar;
            bar.SetActive(true);
        }
    }

    void Update()
    {

        for (int i = 0; i < audioData.FrequencyBands; i++)
        {
            // Height is the level times sensitivity plus the base height, e.g. 0.5 × 2 + 1 = 2.
            sampleBars[i].transform.localScale = new Vector3(startScale.x, audioData.AudioBandBuffer[i] * sensitivity + startScale.y, startScale.z);                
        }
    }
}
