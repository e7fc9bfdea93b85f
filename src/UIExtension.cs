using System.Collections;
using System.Linq;
using CYTATOR.Syverio.Common;

using UnityEngine;
using UnityEngine.UI;


public static class UIExtension
{
	private const float COLOR_TRANSITION_DURATION = 0.1f;

	/// <summary>
	/// Turns the toggle on, which turns the others of its group off; listeners are notified.
	/// </summary>
	public static void SetOnInGroup(this Toggle toggle)
	{
		toggle.isOn = true;
	}

	/// <summary>
	/// The toggle of the group that is on, null when none is.
	/// </summary>
	public static Toggle GetActive(this ToggleGroup toggleGroup)
	{
		return toggleGroup.ActiveToggles().FirstOrDefault();
	}

	/// <summary>
	/// Fades the graphic's colour to <paramref name="color"/>, which it ends with.
	/// </summary>
	public static void RunColorTransition(this Graphic graphic, Color color)
	{
		CoroutineDispatcher.Run(ColorTransitionRoutine(graphic, color));
	}

	private static IEnumerator ColorTransitionRoutine(Graphic graphic, Color color)
	{
		var start = graphic.color;
		for (var time = 0f; time < COLOR_TRANSITION_DURATION && graphic; time += Time.deltaTime)
		{
			graphic.color = Color.Lerp(start, color, time / COLOR_TRANSITION_DURATION);
			yield return null;
		}

		if (graphic)
			graphic.color = color;
	}
}
