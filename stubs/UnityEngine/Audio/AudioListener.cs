// Stand-in for UnityEngine.AudioListener and FFTWindow: the spectrum of what every playing AudioSource outputs.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's enum also names Rectangular as 0; here 0 has no name, and Weight treats it as no
    /// window at all.
    /// </summary>
    public enum FFTWindow
    {
        Triangle = 1,
        Hamming = 2,
        Hanning = 3,
        Blackman = 4,
        BlackmanHarris = 5
    }

    public sealed class AudioListener : Behaviour
    {
        /// <summary>
        /// Sums every playing source at full gain, wherever it sits and whatever the listener's
        /// volume; Unity's listener hears the mixed output with each source's spatial settings
        /// applied.
        /// </summary>
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            float[] output = new float[samples.Length * 2];
            foreach (AudioSource source in FindObjectsOfType<AudioSource>())
            {
                source.AddOutput(output, channel, 1f);
            }
            Spectrum.Compute(output, samples, window);
        }
    }

    /// Magnitudes of the windowed discrete Fourier transform of a block twice as long as the spectrum.
    internal static class Spectrum
    {
        public static void Compute(float[] block, float[] spectrum, FFTWindow window)
        {
            int n = block.Length;
            if (n < 2 || (n & (n - 1)) != 0)
            {
                Debug.LogError("Length of the spectrum data array must be a power of 2.");
                return;
            }
            var re = new double[n];
            var im = new double[n];
            for (int i = 0; i < n; i++)
            {
                re[i] = block[i] * Weight(window, i, n);
            }
            Fft(re, im);
            for (int k = 0; k < spectrum.Length; k++)
            {
                spectrum[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) / spectrum.Length);
            }
        }

        private static double Weight(FFTWindow window, int i, int n)
        {
            double x = 2.0 * Math.PI * i / (n - 1);
            switch (window)
            {
                case FFTWindow.Triangle:
                    return 1.0 - Math.Abs((i - (n - 1) / 2.0) / (n / 2.0));
                case FFTWindow.Hamming:
                    return 0.54 - 0.46 * Math.Cos(x);
                case FFTWindow.Hanning:
                    return 0.5 - 0.5 * Math.Cos(x);
                case FFTWindow.Blackman:
                    return 0.42 - 0.5 * Math.Cos(x) + 0.08 * Math.Cos(2 * x);
                case FFTWindow.BlackmanHarris:
                    return 0.35875 - 0.48829 * Math.Cos(x) + 0.14128 * Math.Cos(2 * x) - 0.01168 * Math.Cos(3 * x);
                default:
                    return 1.0;
            }
        }

        private static void Fft(double[] re, double[] im)
        {
            int n = re.Length;
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1)
                {
                    j ^= bit;
                }
                j ^= bit;
                if (i < j)
                {
                    (re[i], re[j]) = (re[j], re[i]);
                    (im[i], im[j]) = (im[j], im[i]);
                }
            }
            for (int len = 2; len <= n; len <<= 1)
            {
                double angle = -2.0 * Math.PI / len;
                for (int start = 0; start < n; start += len)
                {
                    for (int k = 0; k < len / 2; k++)
                    {
                        double wr = Math.Cos(angle * k), wi = Math.Sin(angle * k);
                        int a = start + k, b = a + len / 2;
                        double tr = re[b] * wr - im[b] * wi, ti = re[b] * wi + im[b] * wr;
                        re[b] = re[a] - tr;
                        im[b] = im[a] - ti;
                        re[a] += tr;
                        im[a] += ti;
                    }
                }
            }
        }
    }
}
