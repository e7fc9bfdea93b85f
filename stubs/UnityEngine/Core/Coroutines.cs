// Stand-in for the engine's coroutine scheduler and yield instructions (UnityEngine): Coroutine, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base class of the objects a coroutine can yield to wait.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>Suspends a coroutine for the given seconds of game (scaled) time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>Suspends a coroutine until the end of the frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Base class of yield instructions polled once per frame while <see cref="keepWaiting"/> is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        /// <summary>True while the coroutine should stay suspended.</summary>
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>Suspends a coroutine for the given seconds of unscaled time.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float m_WaitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        /// <summary>The delay in seconds.</summary>
        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f)
                {
                    m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                }
                bool waiting = Time.realtimeSinceStartup < m_WaitUntil;
                if (!waiting)
                {
                    m_WaitUntil = -1f;
                }
                return waiting;
            }
        }
    }

    /// <summary>Suspends a coroutine until the predicate is true.</summary>
    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting => !m_Predicate();
    }

    /// <summary>Suspends a coroutine while the predicate is true.</summary>
    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting => m_Predicate();
    }

    /// <summary>An asynchronous operation a coroutine can wait for.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private bool m_IsDone;
        private float m_Progress;
        private Action<AsyncOperation> m_Completed;

        public AsyncOperation()
        {
        }

        /// <summary>An operation that may already be finished.</summary>
        internal AsyncOperation(bool isDone)
        {
            m_IsDone = isDone;
        }

        /// <summary>True once the operation has finished.</summary>
        public bool isDone => m_IsDone;

        /// <summary>Progress from 0 to 1.</summary>
        public float progress => m_IsDone ? 1f : m_Progress;

        /// <summary>Raised when the operation finishes (at once when added after it finished).</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone)
                {
                    value?.Invoke(this);
                }
                else
                {
                    m_Completed += value;
                }
            }
            remove { m_Completed -= value; }
        }

        internal void SetProgress(float value)
        {
            m_Progress = value;
        }

        /// <summary>Marks the operation done and raises <see cref="completed"/>.</summary>
        internal void Complete()
        {
            if (m_IsDone)
            {
                return;
            }
            m_IsDone = true;
            Action<AsyncOperation> completed = m_Completed;
            m_Completed = null;
            completed?.Invoke(this);
        }
    }

    /// <summary>A running coroutine, returned by StartCoroutine; yielding it waits for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal bool m_EndOfFrame;
        internal int m_WaitFrame;
        internal double m_WaitUntil;
        internal Coroutine m_WaitingFor;
        internal AsyncOperation m_WaitingForOperation;
        internal List<Coroutine> m_Waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }

        /// <summary>Runs the coroutine up to its next yield and records what it waits for.</summary>
        internal void Advance()
        {
            m_WaitingFor = null;
            m_WaitingForOperation = null;
            m_EndOfFrame = false;
            while (!m_Done)
            {
                if (m_Stack.Count == 0)
                {
                    Finish(true);
                    return;
                }
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception, m_Owner);
                    Finish(true);
                    return;
                }
                if (m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    m_Stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                m_WaitFrame = Time.frameCount;
                m_WaitUntil = 0d;
                switch (yielded)
                {
                    case null:
                        return;
                    case WaitForSeconds seconds:
                        m_WaitUntil = Time.timeAsDouble + seconds.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        m_EndOfFrame = true;
                        return;
                    case Coroutine other:
                        if (other.m_Done)
                        {
                            continue;
                        }
                        m_WaitingFor = other;
                        (other.m_Waiters ??= new List<Coroutine>()).Add(this);
                        return;
                    case AsyncOperation operation:
                        if (operation.isDone)
                        {
                            continue;
                        }
                        m_WaitingForOperation = operation;
                        return;
                    case IEnumerator nested:
                        m_Stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }

        /// <summary>Ends the coroutine; waiting coroutines resume when it ran to its end.</summary>
        internal void Finish(bool resumeWaiters)
        {
            if (m_Done)
            {
                return;
            }
            m_Done = true;
            m_Stack.Clear();
            List<Coroutine> waiters = m_Waiters;
            m_Waiters = null;
            if (resumeWaiters && waiters != null)
            {
                foreach (Coroutine waiter in waiters)
                {
                    if (!waiter.m_Done && waiter.m_WaitingFor == this && Coroutines.CanRun(waiter))
                    {
                        waiter.Advance();
                    }
                }
            }
        }
    }

    /// <summary>The list of running coroutines, resumed by the player loop.</summary>
    internal static class Coroutines
    {
        private static List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            s_Running.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine coroutine)
        {
            if (coroutine.m_Owner == owner)
            {
                coroutine.Finish(false);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine coroutine in s_Running)
            {
                if (coroutine.m_Owner == owner && coroutine.m_Routine == routine && !coroutine.m_Done)
                {
                    coroutine.Finish(false);
                }
            }
        }

        internal static void StopAll(Component owner)
        {
            if (!(owner is MonoBehaviour))
            {
                return;
            }
            foreach (Coroutine coroutine in s_Running)
            {
                if (ReferenceEquals(coroutine.m_Owner, owner))
                {
                    coroutine.Finish(false);
                }
            }
        }

        internal static bool CanRun(Coroutine coroutine)
        {
            MonoBehaviour owner = coroutine.m_Owner;
            return !owner.m_IsDestroyed && owner.m_GameObject != null && owner.m_GameObject.activeInHierarchy;
        }

        /// <summary>Resumes the coroutines waiting for the next frame, for time, or for an operation (after Update).</summary>
        internal static void ResumeAfterUpdate()
        {
            int frame = Time.frameCount;
            double time = Time.timeAsDouble;
            foreach (Coroutine coroutine in s_Running.ToArray())
            {
                if (coroutine.m_Done || coroutine.m_EndOfFrame || coroutine.m_WaitingFor != null)
                {
                    continue;
                }
                // Unity stops an object's coroutines as soon as it is deactivated; this stub ends
                // them only at a resume pass, so one deactivated and reactivated between passes
                // keeps running.
                if (!CanRun(coroutine))
                {
                    coroutine.Finish(false);
                    continue;
                }
                if (coroutine.m_WaitingForOperation != null)
                {
                    if (coroutine.m_WaitingForOperation.isDone)
                    {
                        coroutine.Advance();
                    }
                    continue;
                }
                if (frame > coroutine.m_WaitFrame && time >= coroutine.m_WaitUntil)
                {
                    coroutine.Advance();
                }
            }
            Purge();
        }

        /// <summary>Resumes the coroutines that yielded WaitForEndOfFrame.</summary>
        internal static void ResumeAtEndOfFrame()
        {
            foreach (Coroutine coroutine in s_Running.ToArray())
            {
                if (coroutine.m_Done || !coroutine.m_EndOfFrame)
                {
                    continue;
                }
                if (!CanRun(coroutine))
                {
                    coroutine.Finish(false);
                    continue;
                }
                coroutine.Advance();
            }
            Purge();
        }

        private static void Purge()
        {
            s_Running.RemoveAll(coroutine => coroutine.m_Done);
        }

        internal static void Reset()
        {
            foreach (Coroutine coroutine in s_Running)
            {
                coroutine.Finish(false);
            }
            s_Running = new List<Coroutine>();
        }
    }
}
