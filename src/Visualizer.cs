/*
 * Lays out one SpectrumBar per AudioSpectrum level in a row under this object. Update calls Build
 * only when the level count changes or on a left click, which also advances the bar type. Build
 * reuses existing bars, instantiates missing ones from barPrefab and hides any surplus.
 */
using System.Collections.Generic;
using UnityEngine;

public class Visualizer : MonoBehaviour
{
    public AudioSpectrum spectrum;
    public GameObject             barPrefab;
    public SpectrumBar.BarType barType;

    public float barSeg = 6;
    public float barWidth = 6;
    public float barHeight = 1;

    public GUIStyle labelStyle;

    int barCount;

    List<SpectrumBar> _spectrumBars;

    private void Awake() { }

    /// <summary>
    /// The setter pushes the new type to every existing bar. Update changes the field directly and
    /// relies on Build to copy it to the bars.
    /// </summary>
    public SpectrumBar.BarType BarType
    {
        get { return barType; }
        set
        {
            if (_spectrumBars != null)
            {
                for (int i = 0; i < _spectrumBars.Count; i++)
                {
                    _spectrumBars[i].barType = value;
                }
            }

            barType = value;
        }
    }

    private void Update()
    {
        if (!spectrum
            || (barCount == spectrum.Levels.Length &&
                !Input.GetMouseButtonDown(0))) return;
        if (Input.GetMouseButtonDown(0))
        {
            // Steps through the enum values in declaration order, wrapping from MeanLevel back to
            // Realtime.
            if (barType == SpectrumBar.BarType.MeanLevel)
            {
                barType = SpectrumBar.BarType.Realtime;
            }
            else
            {
                barType = (SpectrumBar.BarType) ((int)barType + 1);
            }
        }

        Build();
    }

    public void Build()
    {
        if (_spectrumBars == null)
        {
            _spectrumBars = new List<SpectrumBar>();
        }

        barCount = spectrum.Levels.Length;
        // For example, with barWidth 6, barSeg 6 and 3 levels, each slot is 2 wide, the bar's x
        // scale is 1.8, and the centres fall at x = −2, 0 and 2.
        float barSegScaled = barWidth / barCount;

        Vector3 scale = new Vector3(barSegScaled * 0.9f, barHeight, 0.75f);

        for (int i = 0, c = Mathf.Max(barCount, _spectrumBars.Count);
             i < c; i++)
        {
            SpectrumBar spectrumBar = null;
            if (i < _spectrumBars.Count)
            {
                spectrumBar = _spectrumBars[i];
            }
            else
            {
                var bar = Instantiate(barPrefab, transform)
                   ;
                spectrumBar = bar.GetComponent<SpectrumBar>();
                if (spectrumBar == null)
                {
                    spectrumBar = bar.AddComponent<SpectrumBar>();
                }

                _spectrumBars.Add(spectrumBar);
            }

            float x = barSeg * i / barCount - barSeg / 2 + barSegScaled / 2f;
            spectrumBar.index = i;
            spectrumBar.name = "" + spectrumBar.index;
            spectrumBar.barType = barType;

            spectrumBar.spectrum = spectrum;

            spectrumBar.transform.localScale = scale;

            spectrumBar.transform.localRotation = Quaternion.identity;
            spectrumBar.transform.localPosition = Vector3.right * x;

            // Bars beyond the current level count stay in the list but are hidden, ready for reuse
            // if the count grows.
            spectrumBar.gameObject.SetActive(i < barCount);
        }
    }
}
