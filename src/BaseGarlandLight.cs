/*
 * Abstract base for garland lights that fade their alpha with DOTween; subclasses keep the running
 * fade in _tween so that a new fade can kill it first.
 */
using DG.Tweening;
using UnityEngine;

public abstract class BaseGarlandLight : MonoBehaviour
{
	protected Tween _tween;


	public abstract void TweenAlpha (float endAlpha, float duration);

	public abstract void TweenAlpha (float endAlpha, float duration, int loops, LoopType loopType);

	public abstract void TweenAlphaSetDefaultsOnComplete (float endAlpha, float duration);
}
