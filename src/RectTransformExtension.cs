/*
 * Extension methods for a RectTransform: its size on screen, its edge offsets read and written as
 * positive inwards, and a timed change of its size delta that runs as a coroutine through
 * CoroutineDispatcher, one step per frame.
 */
using System.Collections;
using CYTATOR.Syverio.Common;

using UnityEngine;


public static class RectTransformExtension
{
	/// <summary>
	/// Width on screen, the rectangle's width times the world scale.
	/// </summary>
	public static float ScaledWidth(this RectTransform rectTransform)
	{
		return rectTransform.rect.width * rectTransform.lossyScale.x;
	}

	/// <summary>
	/// Same as the width, using the vertical world scale.
	/// </summary>
	public static float ScaledHeight(this RectTransform rectTransform)
	{
		return rectTransform.rect.height * rectTransform.lossyScale.y;
	}

	/// <summary>
	/// Offsets from the anchors, positive inwards, as the inspector shows them.
	/// </summary>
	public static float GetLeftOffset(this RectTransform rectTransform) => rectTransform.offsetMin.x;

	/// <summary>
	/// offsetMax points outwards, so the right and top values are negated here and again in their
	/// setters: a right offset of 10 is stored as offsetMax.x = -10.
	/// </summary>
	public static float GetRightOffset(this RectTransform rectTransform) => -rectTransform.offsetMax.x;

	public static float GetTopOffset(this RectTransform rectTransform) => -rectTransform.offsetMax.y;

	public static float GetBottomOffset(this RectTransform rectTransform) => rectTransform.offsetMin.y;

	public static void SetLeftOffset(this RectTransform rectTransform, float offset)
	{
		rectTransform.offsetMin = new Vector2(offset, rectTransform.offsetMin.y);
	}

	public static void SetRightOffset(this RectTransform rectTransform, float offset)
	{
		rectTransform.offsetMax = new Vector2(-offset, rectTransform.offsetMax.y);
	}

	public static void SetTopOffset(this RectTransform rectTransform, float offset)
	{
		rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, -offset);
	}

	public static void SetBottomOffset(this RectTransform rectTransform, float offset)
	{
		rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, offset);
	}

	/// <summary>
	/// Changes the size delta to <paramref name="sizeDelta"/> over <paramref name="duration"/>
	/// seconds.
	/// </summary>
	public static void ScaleDeltaSize(this RectTransform rectTransform, Vector2 sizeDelta, float duration)
	{
		CoroutineDispatcher.Run(ScaleDeltaSizeRoutine(rectTransform, sizeDelta, duration));
	}

	private static IEnumerator ScaleDeltaSizeRoutine(RectTransform rectTransform, Vector2 sizeDelta, float duration)
	{
		var start = rectTransform.sizeDelta;
		// The loop ends once the duration has passed or the RectTransform is destroyed. A duration
		// of zero or less skips the loop.
		for (var time = 0f; time < duration && rectTransform; time += Time.deltaTime)
		{
			rectTransform.sizeDelta = Vector2.Lerp(start, sizeDelta, time / duration);
			yield return null;
		}

		// The last step's fraction stays below 1, so the target is set exactly here, unless the
		// object was destroyed.
		if (rectTransform)
			rectTransform.sizeDelta = sizeDelta;
	}
}
