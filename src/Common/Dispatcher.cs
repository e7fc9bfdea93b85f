/*
 * Lets any thread queue actions that the singleton then runs on the main thread during Update, in
 * enqueue order, with a static lock guarding the shared queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CYTATOR.Syverio.Common
{
    public class Dispatcher : MonoBehaviourSingleton<Dispatcher>
    {
        private static readonly object m_LockObject = new object();
        private static readonly Queue<Action> m_Actions = new Queue<Action>();

        public static void InvokeAsync(Action action)
        {
            // Exists creates a dispatcher if none is found, so this branch is hit only while the
            // application quits.
            if (!Exists)
            {
                Debug.LogError("No Dispatcher exists in the scene. Actions will not be invoked!");
                return;
            }

            lock (m_LockObject)
            {
                m_Actions.Enqueue(action);
            }
        }

        void Update()
        {
            lock (m_LockObject)
            {
                while (m_Actions.Count > 0)
                {
                    m_Actions.Dequeue().Invoke();
                }
            }
        }
    }
}
