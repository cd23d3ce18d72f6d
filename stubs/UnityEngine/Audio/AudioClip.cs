// Stand-in for UnityEngine.AudioClip: a named clip of a given length whose samples stay silent until set.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float[] m_Data;

        private AudioClip(string name, int lengthSamples, int channels, int frequency)
        {
            this.name = name;
            samples = lengthSamples;
            this.channels = channels;
            this.frequency = frequency;
        }

        public int samples { get; }

        public int channels { get; }

        public int frequency { get; }

        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        /// A blank clip; the host makes one of a given length by name, e.g. Create("click", 44100, 1, 44100, false) lasts 1 s.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
            {
                throw new ArgumentException("Length of created clip must be larger than 0, channels and frequency must be positive");
            }
            return new AudioClip(name, lengthSamples, channels, frequency);
        }

        /// Interleaved samples from offsetSamples on, wrapping round the clip's end as Unity does.
        public bool GetData(float[] data, int offsetSamples)
        {
            int total = samples * channels;
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = m_Data == null ? 0f : m_Data[(offsetSamples * channels + i) % total];
            }
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int total = samples * channels;
            m_Data ??= new float[total];
            for (int i = 0; i < data.Length; i++)
            {
                m_Data[(offsetSamples * channels + i) % total] = data[i];
            }
            return true;
        }

        /// The interleaved sample at a frame and channel, 0 when never set.
        internal float Sample(int frame, int channel)
        {
            if (m_Data == null || samples == 0)
            {
                return 0f;
            }
            frame %= samples;
            if (frame < 0)
            {
                frame += samples;
            }
            return m_Data[frame * channels + Math.Min(channel, channels - 1)];
        }
    }
}
