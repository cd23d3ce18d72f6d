// Stand-in for UnityEngine.Playables.PlayableDirector: a timeline of a duration the host sets, whose time runs with the loop to its end, where it stops.
using System;

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused = 0,
        Playing = 1
    }

    public enum DirectorUpdateMode
    {
        GameTime = 1,
        Manual = 3
    }

    public sealed class PlayableDirector : Behaviour
    {
        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> stopped;

        private bool m_Running;

        public double time { get; set; }

        /// Host side: the length of the timeline.
        public double duration { get; set; }

        public PlayState state { get; private set; }

        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;

        public void Play()
        {
            if (state == PlayState.Playing)
            {
                return;
            }
            m_Running = true;
            state = PlayState.Playing;
            played?.Invoke(this);
        }

        /// Back to the start; stopped is raised when it was playing or paused.
        public void Stop()
        {
            time = 0;
            state = PlayState.Paused;
            if (m_Running)
            {
                m_Running = false;
                stopped?.Invoke(this);
            }
        }

        /// The timeline would be sampled at the current time; nothing is animated here.
        public void Evaluate()
        {
        }

        private void Update()
        {
            if (state != PlayState.Playing || timeUpdateMode == DirectorUpdateMode.Manual)
            {
                return;
            }
            time += Time.deltaTime;
            if (time >= duration)
            {
                Stop();
            }
        }
    }
}
