// Stand-in for the engine's event types (UnityEngine.Events): UnityEvent with saved and run-time listeners and the UnityAction delegates.
using System;
using System.Collections.Generic;
using System.Reflection;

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

    /// <summary>A listener saved with its event (set in the inspector): a method of an object, called with the event's arguments or with none.</summary>
    [Serializable]
    internal sealed class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal MethodInfo m_Method;
    }

    /// <summary>Base class of the UnityEvent types: holds the persistent (inspector) listeners, which are copied with their object and called before the run-time ones.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>Number of listeners set in the inspector.</summary>
        public int GetPersistentEventCount()
        {
            return m_PersistentCalls.Count;
        }

        internal void AddPersistentCall(Delegate call)
        {
            if (!(call.Target is Object target) || call.Method.IsStatic)
            {
                throw new ArgumentException("A persistent listener must be a method of an engine object.", nameof(call));
            }
            m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_Method = call.Method });
        }

        /// <summary>Calls the persistent listeners whose object is alive, with the arguments their method takes; an exception is logged and the next listener runs.</summary>
        protected void InvokePersistentCalls(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.m_Target == null)
                {
                    continue;
                }
                try
                {
                    call.m_Method.Invoke(call.m_Target, call.m_Method.GetParameters().Length == 0 ? null : args);
                }
                catch (TargetInvocationException exception)
                {
                    Debug.LogException(exception.InnerException ?? exception);
                }
            }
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
            InvokePersistentCalls();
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
            InvokePersistentCalls(arg0);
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
            InvokePersistentCalls(arg0, arg1);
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
            InvokePersistentCalls(arg0, arg1, arg2);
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
            InvokePersistentCalls(arg0, arg1, arg2, arg3);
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
