// Stand-in for the library's entry point: creates generic tweens and sequences.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		/// <summary>
		/// Returns a NoOptions tweener here, while the library's float overload returns a
		/// FloatOptions tweener, which carries a snapping setting.
		/// </summary>
		public static TweenerCore<float, float, NoOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return DOTween.To(FloatPlugin.Instance, getter, setter, endValue, duration);
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return DOTween.To(Vector2Plugin.Instance, getter, setter, endValue, duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return DOTween.To(Vector3Plugin.Instance, getter, setter, endValue, duration);
		}

		// Tweens only the alpha of a colour.
		public static TweenerCore<Color, Color, NoOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return DOTween.To(AlphaPlugin.Instance, getter, setter, new Color(0f, 0f, 0f, endValue), duration);
		}

		public static TweenerCore<T1, T2, TPlugOptions> To<T1, T2, TPlugOptions>(ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration) where TPlugOptions : struct
		{
			return TweenManager.Add(new TweenerCore<T1, T2, TPlugOptions>(plugin, getter, setter, endValue, duration));
		}

		public static Sequence Sequence()
		{
			return TweenManager.Add(new Sequence());
		}
	}
}
