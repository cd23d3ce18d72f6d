// Stand-in for Addressables' AsyncOperationHandle<T>: status, result and progress of an operation that completes on a later frame; a coroutine can yield it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    /// <summary>
    /// Addressables also names None = 0 for an operation that has not finished; this stub names
    /// only the two outcomes, so a pending operation's status is the unnamed value 0.
    /// </summary>
    public enum AsyncOperationStatus
    {
        Succeeded = 1,
        Failed = 2
    }

    public struct DownloadStatus
    {
        public long TotalBytes;
        public long DownloadedBytes;
        public bool IsDone;

        public float Percent => TotalBytes > 0 ? (float)DownloadedBytes / TotalBytes : (IsDone ? 1f : 0f);
    }

    /// The operation a handle points at; released when its handle is released.
    internal sealed class AsyncOp
    {
        private readonly List<(object key, Action action)> m_Completed = new List<(object, Action)>();

        public AsyncOperationStatus status;
        public object result;
        public Exception exception;
        public bool done;
        public bool released;
        public bool autoRelease;
        public long totalBytes;
        public Func<float> progress;

        public float Percent => done ? 1f : progress?.Invoke() ?? 0f;

        public void AddCompleted(object key, Action action)
        {
            if (done)
            {
                action();
            }
            else
            {
                m_Completed.Add((key, action));
            }
        }

        public void RemoveCompleted(object key)
        {
            m_Completed.RemoveAll(c => Equals(c.key, key));
        }

        /// Sets the outcome and calls each Completed handler; a handler's exception is logged.
        public void Complete(object value, Exception error)
        {
            result = value;
            exception = error;
            status = error == null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
            done = true;
            if (error != null)
            {
                Debug.LogException(error);
            }
            foreach (var handler in m_Completed.ToArray())
            {
                try
                {
                    handler.action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            m_Completed.Clear();
            released |= autoRelease;
        }
    }

    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        internal readonly AsyncOp m_Op;

        internal AsyncOperationHandle(AsyncOp op)
        {
            m_Op = op;
        }

        private AsyncOp Op
        {
            get
            {
                if (!IsValid())
                {
                    throw new Exception("Attempting to use an invalid operation handle");
                }
                return m_Op;
            }
        }

        public bool IsValid()
        {
            return m_Op != null && !m_Op.released;
        }

        /// An invalid handle counts as done, so yielding it does not wait.
        public bool IsDone => !IsValid() || m_Op.done;

        public AsyncOperationStatus Status => Op.status;

        public TObject Result => Op.result is TObject value ? value : default;

        public Exception OperationException => Op.exception;

        public float PercentComplete => Op.Percent;

        public DownloadStatus GetDownloadStatus()
        {
            AsyncOp op = Op;
            // This stub reports 0 downloaded bytes until the operation is done and then the full
            // total at once. Addressables reports the bytes received so far while a download runs.
            return new DownloadStatus { TotalBytes = op.totalBytes, DownloadedBytes = op.done ? op.totalBytes : 0, IsDone = op.done };
        }

        /// Raised when the operation completes; at once when it already has.
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                AsyncOperationHandle<TObject> self = this;
                Op.AddCompleted(value, () => value(self));
            }
            remove { Op.RemoveCompleted(value); }
        }

        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext()
        {
            return !IsDone;
        }

        void IEnumerator.Reset()
        {
        }
    }
}
