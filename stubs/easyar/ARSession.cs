// Stand-in for EasyAR's session, controller, camera device and image tracker: plain components that keep their state; the tracker loads targets from their files.
using System;
using System.IO;
using UnityEngine;

namespace easyar
{
    public enum PathType
    {
        Absolute = 0,
        StreamingAssets = 1,
        None = 2
    }

    public class ARAssembly : IDisposable
    {
        public bool disposed { get; private set; }

        public void Dispose()
        {
            disposed = true;
        }
    }

    public class Display : IDisposable
    {
        public bool disposed { get; private set; }

        public void Dispose()
        {
            disposed = true;
        }
    }

    public class ThreadWorker : IDisposable
    {
        public bool disposed { get; private set; }

        public void Dispose()
        {
            disposed = true;
        }
    }

    public class ARSession : MonoBehaviour
    {
        public ARAssembly Assembly { get; } = new ARAssembly();
    }

    public class EasyARController : MonoBehaviour
    {
        public Display Display { get; } = new Display();
        public ThreadWorker Worker { get; } = new ThreadWorker();
    }

    public class VideoCameraDevice : MonoBehaviour
    {
        /// <summary>
        /// Open and Close do nothing in this stub; in EasyAR they open and close the device camera.
        /// </summary>
        public void Open()
        {
        }

        public void Close()
        {
        }
    }

    /// Loads a controller's target on the next frame; it loads when its file exists.
    public class ImageTrackerFrameFilter : MonoBehaviour
    {
        internal void LoadTarget(ImageTargetController controller)
        {
            string file = controller.SourceType == ImageTargetController.DataSource.TargetDataFile
                ? Resolve(controller.TargetDataFileSource.Path, controller.TargetDataFileSource.PathType)
                : Resolve(controller.ImageFileSource.Path, controller.ImageFileSource.PathType);
            EngineLoop.NextFrame(() =>
            {
                if (controller)
                {
                    controller.OnLoad(this, file != null && File.Exists(file));
                }
            });
        }

        private static string Resolve(string path, PathType type)
        {
            if (string.IsNullOrEmpty(path) || type == PathType.None)
            {
                return null;
            }
            return type == PathType.StreamingAssets ? Path.Combine(Application.streamingAssetsPath, path) : path;
        }
    }
}
