using UnityEngine;

/// <summary>
/// One bar of a Visualizer: its height is its built height times the spectrum's level at index,
/// either as it is this frame (Realtime) or as a running mean (MeanLevel).
/// </summary>
public class SpectrumBar : MonoBehaviour
{
    public enum BarType
    {
        Realtime,
        MeanLevel
    }

    public BarType barType;
    public int index;
    public AudioSpectrum spectrum;

    /// <summary>
    /// How fast the running mean follows the level, per second.
    /// </summary>
    public float meanSpeed = 2f;

    private float _height;
    private float _mean;

    private void Start()
    {
        _height = transform.localScale.y;
    }

    private void Update()
    {
        float level = spectrum.Levels[index];
        _mean = Mathf.Lerp(_mean, level, Mathf.Clamp01(meanSpeed * Time.deltaTime));
        Vector3 scale = transform.localScale;
        scale.y = _height * (barType == BarType.Realtime ? level : _mean);
        transform.localScale = scale;
    }
}
