// Stand-in for EasyAR's TargetController and ImageTargetController: the image target's sources, its load into a tracker, and found/lost that the host raises, showing or hiding the object as the ActiveControl strategy says.
using System;
using UnityEngine;

namespace easyar
{
    public class Target
    {
        private static int s_NextId;
        private readonly int m_Id = ++s_NextId;
        private readonly string m_Name;

        internal Target(string name)
        {
            m_Name = name;
        }

        public int runtimeID()
        {
            return m_Id;
        }

        public string name()
        {
            return m_Name;
        }
    }

    public class ImageTarget : Target
    {
        internal ImageTarget(string name) : base(name)
        {
        }
    }

    public class TargetController : MonoBehaviour
    {
        public enum ActiveControlStrategy
        {
            HideWhenNotTracking,
            None
        }

        public ActiveControlStrategy ActiveControl = ActiveControlStrategy.HideWhenNotTracking;

        public event Action TargetFound;
        public event Action TargetLost;

        public bool IsTracked { get; private set; }

        protected virtual void Start()
        {
            if (!IsTracked && ActiveControl != ActiveControlStrategy.None)
            {
                gameObject.SetActive(false);
            }
        }

        protected virtual void Update()
        {
        }

        /// Host side: the tracker found (true) or lost (false) the target.
        public void SetTracked(bool tracked)
        {
            if (tracked == IsTracked)
            {
                return;
            }
            IsTracked = tracked;
            if (tracked)
            {
                if (ActiveControl != ActiveControlStrategy.None)
                {
                    gameObject.SetActive(true);
                }
                TargetFound?.Invoke();
            }
            else
            {
                TargetLost?.Invoke();
                if (ActiveControl == ActiveControlStrategy.HideWhenNotTracking)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    public class ImageTargetController : TargetController
    {
        public enum DataSource
        {
            ImageFile,
            TargetDataFile
        }

        [Serializable]
        public class TargetDataFileSourceData
        {
            public PathType PathType = PathType.StreamingAssets;
            public string Path;
        }

        [Serializable]
        public class ImageFileSourceData
        {
            public PathType PathType = PathType.StreamingAssets;
            public string Path;
            public string Name;
            public float Scale = 0.1f;
        }

        private ImageTrackerFrameFilter m_Tracker;
        private bool m_Loaded;

        public DataSource SourceType = DataSource.ImageFile;
        public TargetDataFileSourceData TargetDataFileSource = new TargetDataFileSourceData();
        public ImageFileSourceData ImageFileSource = new ImageFileSourceData();

        public event Action<Target, bool> TargetLoad;
        public event Action<Target, bool> TargetUnload;

        public ImageTarget Target { get; private set; }

        public Vector2 Size { get; private set; }

        /// Setting a tracker once started loads the target into it.
        public ImageTrackerFrameFilter Tracker
        {
            get { return m_Tracker; }
            set
            {
                if (m_Tracker == value)
                {
                    return;
                }
                Unload();
                m_Tracker = value;
                if (m_Started && value != null)
                {
                    value.LoadTarget(this);
                }
            }
        }

        protected override void Start()
        {
            if (m_Tracker != null)
            {
                m_Tracker.LoadTarget(this);
            }
            base.Start();
        }

        internal void OnLoad(ImageTrackerFrameFilter tracker, bool status)
        {
            if (tracker != m_Tracker)
            {
                return;
            }
            string name = !string.IsNullOrEmpty(ImageFileSource.Name) ? ImageFileSource.Name : System.IO.Path.GetFileNameWithoutExtension(TargetDataFileSource.Path ?? "");
            Target = new ImageTarget(name);
            // Size is always square here, Scale by Scale, taken from ImageFileSource even for a
            // target data file; in EasyAR it follows the loaded target's scale and aspect ratio.
            Size = new Vector2(ImageFileSource.Scale, ImageFileSource.Scale);
            m_Loaded = status;
            TargetLoad?.Invoke(Target, status);
        }

        private void Unload()
        {
            if (m_Loaded)
            {
                m_Loaded = false;
                if (IsTracked)
                {
                    SetTracked(false);
                }
                TargetUnload?.Invoke(Target, true);
            }
        }

        private void OnDestroy()
        {
            Unload();
        }
    }
}
