// Stand-in for UnityEngine.AudioSource: plays its clip for the clip's length as the loop's time runs; pause, stop, mute and spectrum of what it plays.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Time;
        private float m_Delay;
        private bool m_Playing;
        private bool m_Paused;
        private bool m_Seeked;
        private float m_Volume = 1f;

        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Fixed at 1 and read-only here; in Unity a script can set the pitch.
        /// </summary>
        public float pitch { get; } = 1f;

        /// A different clip stops the one playing.
        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (m_Clip != value)
                {
                    Stop();
                    m_Clip = value;
                }
            }
        }

        /// True from Play (a delayed play included) until the clip ends or it is stopped or paused.
        public bool isPlaying => m_Playing && !m_Paused;

        public float time
        {
            get { return m_Time; }
            set
            {
                m_Time = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length);
                m_Seeked = true;
            }
        }

        public int timeSamples
        {
            get { return clip == null ? 0 : Mathf.Min((int)(m_Time * clip.frequency), clip.samples); }
            set
            {
                m_Time = clip == null ? 0f : Mathf.Clamp(value, 0, clip.samples) / (float)clip.frequency;
                m_Seeked = true;
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null)
            {
                return;
            }
            // A playing source starts again from the beginning, or from where time was just set.
            if (m_Playing && !m_Seeked)
            {
                m_Time = 0f;
            }
            m_Seeked = false;
            m_Delay = Mathf.Max(0f, delay);
            m_Playing = true;
            m_Paused = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Delay = 0f;
            m_Time = 0f;
            m_Seeked = false;
        }

        public void Pause()
        {
            if (m_Playing)
            {
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            m_Paused = false;
        }

        private void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }

        /// <summary>
        /// Playback advances only here, by the frame's delta time, so the position moves in
        /// whole-frame steps; Unity plays on its own audio thread.
        /// </summary>
        private void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            float dt = Time.deltaTime * Mathf.Abs(pitch);
            if (m_Delay > 0f)
            {
                m_Delay -= Time.deltaTime;
                if (m_Delay >= 0f)
                {
                    return;
                }
                dt = -m_Delay * Mathf.Abs(pitch);
                m_Delay = 0f;
            }
            if (clip == null)
            {
                Stop();
                return;
            }
            m_Time += dt;
            float length = clip.length;
            if (m_Time < length)
            {
                return;
            }
            if (loop && length > 0f)
            {
                m_Time %= length;
            }
            else
            {
                Stop();
            }
        }

        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            float[] output = new float[samples.Length * 2];
            AddOutput(output, channel, 1f);
            Spectrum.Compute(output, samples, window);
        }

        /// Adds the last output.Length samples played, up to the current position, scaled by gain.
        internal void AddOutput(float[] output, int channel, float gain)
        {
            if (!isPlaying || m_Delay > 0f || mute || clip == null)
            {
                return;
            }
            int end = timeSamples;
            for (int i = 0; i < output.Length; i++)
            {
                int frame = end - output.Length + i;
                if (frame >= 0 || loop)
                {
                    output[i] += clip.Sample(frame, channel) * m_Volume * gain;
                }
            }
        }
    }
}
