using System;
using System.Collections;

using UnityEngine;


public static class MonoBehaviourExtension
{
	//this is a static sort of coroutine that takes and executes a function that takes nothing and return nothing
	public static IEnumerator EndOfFrameWork(Action work)
	{
		yield return new WaitForEndOfFrame();
		work();
	}

	//this is a static sort of coroutine that takes and executes a function that takes nothing and return nothing
	public static IEnumerator WaitForSecondsWork(Action work, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		work();
	}

	//this function extend the MonoBehaviour class to allow a simple call for a coroutine
	//that simply execute a function at the end of a frame
	public static void StartEndOfFrameCoroutine(this MonoBehaviour monoBehaviour, Action work)
	{
		// The coroutine is tied to this behaviour and is dropped if it is disabled or destroyed
		// first.
		monoBehaviour.StartCoroutine(EndOfFrameWork(work));
	}

	//this function extend the MonoBehaviour class to allow a simple call for a coroutine
	//that simply execute a function after a certain amout of seconds
	public static void StartWaitForSecondsCoroutine(this MonoBehaviour monoBehaviour, Action work, float seconds)
	{
		monoBehaviour.StartCoroutine(WaitForSecondsWork(work, seconds));
	}
}
