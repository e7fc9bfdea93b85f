// Stand-in for the engine's MonoBehaviour (UnityEngine): base class of scripts, with coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base class of scripts. Messages are called by name; coroutines are run by the player loop.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Starts a coroutine: it runs now up to its first yield, then is resumed by the player loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_IsDestroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the behaviour was destroyed.");
                return null;
            }
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        /// <summary>Stops a coroutine started by this behaviour.</summary>
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                Coroutines.Stop(this, routine);
            }
        }

        /// <summary>Stops the coroutine of this behaviour that runs the given enumerator.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
            {
                Coroutines.Stop(this, routine);
            }
        }

        /// <summary>Stops every coroutine started by this behaviour.</summary>
        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }
    }
}
