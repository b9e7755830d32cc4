using DG.Tweening;
using UnityEngine;

/// <summary>
/// Builder of one screen fade: each call sets a part of the fade and returns the builder, Fade
/// starts it and Show puts the painted colour up at once.
/// </summary>
public interface IEclipse
{
	IEclipse From(float fromAlpha);
	IEclipse To(float toAlpha);
	IEclipse Paint(Color opaqueColor);
	IEclipse Wait(float delay);
	IEclipse During(float duration);
	IEclipse Easing(Ease ease);
	IEclipse Easing(EaseCurve easeCurve);
	IEclipse RespectTimeScale();
	IEclipse OnComplete(TweenCallback onComplete);
	void Fade();
	void Show();
}
