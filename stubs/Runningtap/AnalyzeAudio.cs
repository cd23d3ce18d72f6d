// Stand-in for Runningtap.AnalyzeAudio: eight frequency bands and the amplitude from the 512-sample spectrum of the AudioSource on its object, with falling buffers, normalised by the highest level seen.
using System;
using UnityEngine;

namespace Runningtap
{
    [RequireComponent(typeof(AudioSource))]
    public class AnalyzeAudio : MonoBehaviour
    {
        private const int k_Bands = 8;
        private const int k_Samples = 512;

        private readonly float[] m_Samples = new float[k_Samples];
        private readonly float[] m_Bands = new float[k_Bands];
        private readonly float[] m_Buffers = new float[k_Bands];
        private readonly float[] m_Decrease = new float[k_Bands];
        private readonly float[] m_Highest = new float[k_Bands];
        private readonly float[] m_AudioBand = new float[k_Bands];
        private readonly float[] m_AudioBandBuffer = new float[k_Bands];
        private float m_Amplitude;
        private float m_AmplitudeBuffer;

        public int FrequencyBands => k_Bands;

        /// Each band 0..1 of its highest level so far, falling back slowly after a peak.
        public float[] AudioBandBuffer => m_AudioBandBuffer;

        public float Amplitude => m_Amplitude;

        public float AmplitudeBuffer => m_AmplitudeBuffer;

        private void Update()
        {
            GetComponent<AudioSource>().GetSpectrumData(m_Samples, 0, FFTWindow.Blackman);
            int start = 0;
            float sum = 0f, sumBuffer = 0f;
            for (int i = 0; i < k_Bands; i++)
            {
                // Octave bands of 2, 4, ... 256 samples; the last also takes the 2 left over.
                int count = 2 << i;
                if (i == k_Bands - 1)
                {
                    count = k_Samples - start;
                }
                float level = 0f;
                for (int j = start; j < start + count; j++)
                {
                    level += Math.Abs(m_Samples[j]);
                }
                start += count;
                m_Bands[i] = level / count;

                if (m_Bands[i] >= m_Buffers[i])
                {
                    m_Buffers[i] = m_Bands[i];
                    m_Decrease[i] = 0.005f;
                }
                else
                {
                    m_Buffers[i] = Math.Max(m_Bands[i], m_Buffers[i] - m_Decrease[i]);
                    m_Decrease[i] *= 1.2f;
                }

                m_Highest[i] = Math.Max(m_Highest[i], m_Bands[i]);
                m_AudioBand[i] = m_Highest[i] > 0f ? m_Bands[i] / m_Highest[i] : 0f;
                m_AudioBandBuffer[i] = m_Highest[i] > 0f ? m_Buffers[i] / m_Highest[i] : 0f;
                sum += m_AudioBand[i];
                sumBuffer += m_AudioBandBuffer[i];
            }
            m_Amplitude = sum / k_Bands;
            m_AmplitudeBuffer = sumBuffer / k_Bands;
        }
    }
}
