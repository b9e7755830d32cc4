/*
 * Extension methods that copy a Bound's position and size onto a RectTransform's anchoredPosition
 * and sizeDelta, then set the pivot to the given value or to Defaults.half2.
 */
using UnityEngine;

public static class BoundHelper
{
	public static void ApplyBound(this RectTransform rectTransform, WunderCameraInternal.Bound bound, Vector2 pivot)
	{
		rectTransform.anchoredPosition = bound.position;
		rectTransform.sizeDelta = bound.size;
		rectTransform.pivot = pivot;
	}

	public static void ApplyBound(this RectTransform rectTransform, WunderCameraInternal.Bound bound)
	{
		rectTransform.anchoredPosition = bound.position;
		rectTransform.sizeDelta = bound.size;
		rectTransform.pivot = WunderCameraInternal.Defaults.half2;
	}
}
