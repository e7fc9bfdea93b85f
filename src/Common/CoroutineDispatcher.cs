/*
 * Gives non-MonoBehaviour code a shared host for coroutines: both static methods forward to the
 * singleton Instance, which is found or created on first use.
 */
using System;
using System.Collections;
using UnityEngine;

namespace CYTATOR.Syverio.Common
{
    public class CoroutineDispatcher : MonoBehaviourSingleton<CoroutineDispatcher>
    {
        public static Coroutine Run(IEnumerator coroutine)
        {
            return Instance.StartCoroutine(coroutine);
        }

        public static void RunAtEndOfFrame(Action work)
        {
            Instance.StartEndOfFrameCoroutine(work);
        }
    }
}
