/*
 * A localized text bubble whose canvas group is shown on Show and hidden immediately on any hide.
 */
using UnityEngine;
using UnityEngine.UI;

using DALRITRO;
using DALRITRO.Utilities;


public class LongSpeechBubble: FlectiveSpeechBubble<Text>
{
	private RectTransform _rectTransform;


	protected override void InitInternal()
	{
		base.InitInternal();

		_rectTransform = transform as RectTransform;

		TextHelper.SetMobileFontSize(_localizableTarget);
	}


	public override void Show(string localizationKey)
	{
		base.Show(localizationKey);
		
		CanvasUtility.Show(_canvasGroup);
	}


	public override void UpdateContent(string localizationKey)
	{
		base.UpdateContent(localizationKey);
		
		// Rebuilds the layout at once, so the bubble's size matches the new text in this frame
		// instead of after the next layout pass.
		LayoutRebuilder.ForceRebuildLayoutImmediate(_rectTransform);
	}


	protected override bool HideSmoothly()
	{
		return HideImmediately();
	}


	protected override bool HideImmediately()
	{
		if (base.HideImmediately())
		{
			CanvasUtility.Hide(_canvasGroup);
			return true;
		}
		return false;
	}
}
