// Stand-in for the Supyrb Signals library: one shared instance per signal type, with ordered listeners.
using System;
using System.Collections.Generic;

namespace Supyrb
{
    public static class Signals
    {
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static T Get<T>() where T : class, new()
        {
            lock (instances)
            {
                object signal;
                if (!instances.TryGetValue(typeof(T), out signal))
                {
                    signal = new T();
                    instances.Add(typeof(T), signal);
                }
                return (T)signal;
            }
        }

        // Forgets every signal and its listeners (the engine loop's Reset calls this).
        public static void Clear()
        {
            lock (instances)
            {
                foreach (object signal in instances.Values)
                {
                    var owner = signal as IListenerOwner;
                    if (owner != null)
                        owner.ClearListeners();
                }
                instances.Clear();
            }
        }
    }

    internal interface IListenerOwner
    {
        void ClearListeners();
    }

    // Listeners sorted by order (lower first), then by the time they were added; each one once.
    internal sealed class ListenerList<TDelegate> where TDelegate : Delegate
    {
        private readonly List<TDelegate> listeners = new List<TDelegate>();
        private readonly List<int> orders = new List<int>();

        public void Add(TDelegate listener, int order)
        {
            if (listener == null || listeners.Contains(listener))
                return;
            int index = orders.Count;
            while (index > 0 && orders[index - 1] > order)
                index--;
            listeners.Insert(index, listener);
            orders.Insert(index, order);
        }

        public void Remove(TDelegate listener)
        {
            int index = listeners.IndexOf(listener);
            if (index < 0)
                return;
            listeners.RemoveAt(index);
            orders.RemoveAt(index);
        }

        public void Clear()
        {
            listeners.Clear();
            orders.Clear();
        }

        // The listeners at the start of a dispatch, skipping any removed while it runs.
        public IEnumerable<TDelegate> Current()
        {
            foreach (TDelegate listener in listeners.ToArray())
            {
                if (listeners.Contains(listener))
                    yield return listener;
            }
        }
    }

    /// <summary>
    /// This signal has no RemoveListener, though Supyrb's signal without arguments has one.
    /// </summary>
    public class Signal : IListenerOwner
    {
        private readonly ListenerList<Action> listeners = new ListenerList<Action>();

        public void AddListener(Action listener, int order = 0)
        {
            listeners.Add(listener, order);
        }

        public void Dispatch()
        {
            foreach (Action listener in listeners.Current())
                listener();
        }

        void IListenerOwner.ClearListeners()
        {
            listeners.Clear();
        }
    }

    public class Signal<T> : IListenerOwner
    {
        private readonly ListenerList<Action<T>> listeners = new ListenerList<Action<T>>();

        public void AddListener(Action<T> listener, int order = 0)
        {
            listeners.Add(listener, order);
        }

        public void RemoveListener(Action<T> listener)
        {
            listeners.Remove(listener);
        }

        public void Dispatch(T arg0)
        {
            foreach (Action<T> listener in listeners.Current())
                listener(arg0);
        }

        void IListenerOwner.ClearListeners()
        {
            listeners.Clear();
        }
    }

    public class Signal<T1, T2> : IListenerOwner
    {
        private readonly ListenerList<Action<T1, T2>> listeners = new ListenerList<Action<T1, T2>>();

        public void AddListener(Action<T1, T2> listener, int order = 0)
        {
            listeners.Add(listener, order);
        }

        public void RemoveListener(Action<T1, T2> listener)
        {
            listeners.Remove(listener);
        }

        public void Dispatch(T1 arg0, T2 arg1)
        {
            foreach (Action<T1, T2> listener in listeners.Current())
                listener(arg0, arg1);
        }

        void IListenerOwner.ClearListeners()
        {
            listeners.Clear();
        }
    }

    /// <summary>
    /// This signal keeps a listener list but has no AddListener or Dispatch, unlike Supyrb's
    /// three-argument signal, which has both.
    /// </summary>
    public class Signal<T1, T2, T3> : IListenerOwner
    {
        private readonly ListenerList<Action<T1, T2, T3>> listeners = new ListenerList<Action<T1, T2, T3>>();

        void IListenerOwner.ClearListeners()
        {
            listeners.Clear();
        }
    }
}
