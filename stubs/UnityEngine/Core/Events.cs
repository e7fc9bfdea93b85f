// Stand-in for the engine's event types (UnityEngine.Events): UnityEvent with run-time listeners and the UnityAction delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>Callback of a UnityEvent with 0 argument(s).</summary>
    public delegate void UnityAction();

    /// <summary>Callback of a UnityEvent with 1 argument(s).</summary>
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Callback of a UnityEvent with 2 argument(s).</summary>
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Callback of a UnityEvent with 3 argument(s).</summary>
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>Callback of a UnityEvent with 4 argument(s).</summary>
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    /// <summary>Base class of the UnityEvent types. Persistent (inspector) listeners do not exist here.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>Number of listeners set in the inspector: always 0 here.</summary>
        public int GetPersistentEventCount()
        {
            return 0;
        }
    }

    /// <summary>An event with 0 argument(s); listeners run in the order they were added.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized]
        private List<UnityAction> m_Listeners = new List<UnityAction>();

        public UnityEvent()
        {
        }

        /// <summary>Adds a run-time listener.</summary>
        public void AddListener(UnityAction call)
        {
            (m_Listeners ??= new List<UnityAction>()).Add(call);
        }

        /// <summary>Removes every registration of the listener.</summary>
        public void RemoveListener(UnityAction call)
        {
            m_Listeners?.RemoveAll(listener => Equals(listener, call));
        }

        /// <summary>Removes all run-time listeners.</summary>
        public void RemoveAllListeners()
        {
            m_Listeners?.Clear();
        }

        /// <summary>Calls the listeners registered when the call starts; an exception is logged and the next listener runs.</summary>
        public void Invoke()
        {
            if (m_Listeners == null || m_Listeners.Count == 0)
            {
                return;
            }
            foreach (UnityAction listener in m_Listeners.ToArray())
            {
                try
                {
                    listener?.Invoke();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }
    }

    /// <summary>An event with 1 argument(s); listeners run in the order they were added.</summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized]
        private List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public UnityEvent()
        {
        }

        /// <summary>Adds a run-time listener.</summary>
        public void AddListener(UnityAction<T0> call)
        {
            (m_Listeners ??= new List<UnityAction<T0>>()).Add(call);
        }

        /// <summary>Removes every registration of the listener.</summary>
        public void RemoveListener(UnityAction<T0> call)
        {
            m_Listeners?.RemoveAll(listener => Equals(listener, call));
        }

        /// <summary>Removes all run-time listeners.</summary>
        public void RemoveAllListeners()
        {
            m_Listeners?.Clear();
        }

        /// <summary>Calls the listeners registered when the call starts; an exception is logged and the next listener runs.</summary>
        public void Invoke(T0 arg0)
        {
            if (m_Listeners == null || m_Listeners.Count == 0)
            {
                return;
            }
            foreach (UnityAction<T0> listener in m_Listeners.ToArray())
            {
                try
                {
                    listener?.Invoke(arg0);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }
    }

    /// <summary>An event with 2 argument(s); listeners run in the order they were added.</summary>
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        [NonSerialized]
        private List<UnityAction<T0, T1>> m_Listeners = new List<UnityAction<T0, T1>>();

        public UnityEvent()
        {
        }

        /// <summary>Adds a run-time listener.</summary>
        public void AddListener(UnityAction<T0, T1> call)
        {
            (m_Listeners ??= new List<UnityAction<T0, T1>>()).Add(call);
        }

        /// <summary>Removes every registration of the listener.</summary>
        public void RemoveListener(UnityAction<T0, T1> call)
        {
            m_Listeners?.RemoveAll(listener => Equals(listener, call));
        }

        /// <summary>Removes all run-time listeners.</summary>
        public void RemoveAllListeners()
        {
            m_Listeners?.Clear();
        }

        /// <summary>Calls the listeners registered when the call starts; an exception is logged and the next listener runs.</summary>
        public void Invoke(T0 arg0, T1 arg1)
        {
            if (m_Listeners == null || m_Listeners.Count == 0)
            {
                return;
            }
            foreach (UnityAction<T0, T1> listener in m_Listeners.ToArray())
            {
                try
                {
                    listener?.Invoke(arg0, arg1);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }
    }

    /// <summary>An event with 3 argument(s); listeners run in the order they were added.</summary>
    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        [NonSerialized]
        private List<UnityAction<T0, T1, T2>> m_Listeners = new List<UnityAction<T0, T1, T2>>();

        public UnityEvent()
        {
        }

        /// <summary>Adds a run-time listener.</summary>
        public void AddListener(UnityAction<T0, T1, T2> call)
        {
            (m_Listeners ??= new List<UnityAction<T0, T1, T2>>()).Add(call);
        }

        /// <summary>Removes every registration of the listener.</summary>
        public void RemoveListener(UnityAction<T0, T1, T2> call)
        {
            m_Listeners?.RemoveAll(listener => Equals(listener, call));
        }

        /// <summary>Removes all run-time listeners.</summary>
        public void RemoveAllListeners()
        {
            m_Listeners?.Clear();
        }

        /// <summary>Calls the listeners registered when the call starts; an exception is logged and the next listener runs.</summary>
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            if (m_Listeners == null || m_Listeners.Count == 0)
            {
                return;
            }
            foreach (UnityAction<T0, T1, T2> listener in m_Listeners.ToArray())
            {
                try
                {
                    listener?.Invoke(arg0, arg1, arg2);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }
    }

    /// <summary>An event with 4 argument(s); listeners run in the order they were added.</summary>
    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        [NonSerialized]
        private List<UnityAction<T0, T1, T2, T3>> m_Listeners = new List<UnityAction<T0, T1, T2, T3>>();

        public UnityEvent()
        {
        }

        /// <summary>Adds a run-time listener.</summary>
        public void AddListener(UnityAction<T0, T1, T2, T3> call)
        {
            (m_Listeners ??= new List<UnityAction<T0, T1, T2, T3>>()).Add(call);
        }

        /// <summary>Removes every registration of the listener.</summary>
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call)
        {
            m_Listeners?.RemoveAll(listener => Equals(listener, call));
        }

        /// <summary>Removes all run-time listeners.</summary>
        public void RemoveAllListeners()
        {
            m_Listeners?.Clear();
        }

        /// <summary>Calls the listeners registered when the call starts; an exception is logged and the next listener runs.</summary>
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            if (m_Listeners == null || m_Listeners.Count == 0)
            {
                return;
            }
            foreach (UnityAction<T0, T1, T2, T3> listener in m_Listeners.ToArray())
            {
                try
                {
                    listener?.Invoke(arg0, arg1, arg2, arg3);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }
    }
}
