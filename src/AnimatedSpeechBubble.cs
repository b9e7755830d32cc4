using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// A speech bubble that fades its canvas group in on show and out on a smooth hide; it counts as
/// shown until the fade-out has ended.
/// </summary>
public abstract class AnimatedSpeechBubble : BaseSpeechBubble
{
	private const float kDefaultFadeDuration = 0.25f;

	[SerializeField]
	private float _fadeDuration = kDefaultFadeDuration;

	private Tween _fadeTween;

	protected override void InitInternal()
	{
		base.InitInternal();
		_canvasGroup.Hide();
	}

	protected override void OnDestroy()
	{
		_fadeTween.KillSafe(false);
		base.OnDestroy();
	}

	protected override bool ShowInternal()
	{
		if (!base.ShowInternal())
		{
			return false;
		}

		_fadeTween.KillSafe(false);
		_canvasGroup.interactable = true;
		_canvasGroup.blocksRaycasts = true;
		_fadeTween = _canvasGroup.DOFade(1f, _fadeDuration);
		return true;
	}

	protected override bool HideSmoothly()
	{
		if (!_isShown)
		{
			return false;
		}

		_fadeTween.KillSafe(false);
		_canvasGroup.interactable = false;
		_canvasGroup.blocksRaycasts = false;
		_fadeTween = _canvasGroup.DOFade(0f, _fadeDuration).OnComplete(() => HideImmediately());
		return true;
	}

	protected override bool HideImmediately()
	{
		if (!base.HideImmediately())
		{
			return false;
		}

		_fadeTween.KillSafe(false);
		_fadeTween = null;
		_canvasGroup.Hide();
		return true;
	}
}
