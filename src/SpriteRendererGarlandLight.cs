/*
 * Garland light backed by a SpriteRenderer. Every call kills the previous tween and then starts a
 * new DOFade on the sprite's color, so one light runs only one fade at a time.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class SpriteRendererGarlandLight : BaseGarlandLight
{
	[SerializeField]
	private SpriteRenderer _spriteRenderer;


	public override void TweenAlpha (float endAlpha, float duration)
	{
		TweenUtility.KillSafe (_tween);


		_tween = _spriteRenderer.DOFade (endAlpha, duration);
	}

	public override void TweenAlpha (float endAlpha, float duration, int loops, LoopType loopType)
	{
		TweenUtility.KillSafe (_tween);


		_tween = _spriteRenderer.DOFade (endAlpha, duration)
			.SetLoops (loops, loopType);
	}

	public override void TweenAlphaSetDefaultsOnComplete (float endAlpha, float duration)
	{
		TweenUtility.KillSafe (_tween);


		// Captures the current alpha so the completion callback can restore it and leave the light
		// as it was before the fade.
		float startAlpha = _spriteRenderer.color.a;


		_tween = _spriteRenderer.DOFade (endAlpha, duration)
			.OnComplete (() => {
				DALRITRO.Utilities.ColorUtility.SetAlpha (_spriteRenderer, startAlpha);
			});
	}
}
