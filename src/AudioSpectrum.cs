using UnityEngine;

/// <summary>
/// Reads the spectrum of its audio source (or of the whole listener output when it has none) each
/// frame and folds it into Levels: bandCount bands of equal width, each the mean of its bins.
/// </summary>
public class AudioSpectrum : MonoBehaviour
{
    public AudioSource audioSource;
    public int numberOfSamples = 1024;
    public int bandCount = 8;

    protected float[] rawSpectrum;

    public float[] Levels { get; private set; }

    private void Awake()
    {
        rawSpectrum = new float[numberOfSamples];
        Levels = new float[bandCount];
    }

    protected virtual void UpdateSpectrum()
    {
        if (audioSource != null)
        {
            audioSource.GetSpectrumData(rawSpectrum, 0, FFTWindow.Blackman);
        }
        else
        {
            AudioListener.GetSpectrumData(rawSpectrum, 0, FFTWindow.Blackman);
        }
    }

    private void Update()
    {
        UpdateSpectrum();
        int width = rawSpectrum.Length / Levels.Length;
        for (int band = 0; band < Levels.Length; band++)
        {
            float sum = 0f;
            for (int i = band * width; i < (band + 1) * width; i++)
            {
                sum += rawSpectrum[i];
            }
            Levels[band] = sum / width;
        }
    }
}
