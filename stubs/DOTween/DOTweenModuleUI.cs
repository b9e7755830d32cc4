// Stand-in for the library's UI module: shortcut tweens on canvas groups, graphics, rect transforms and scroll rects.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class DOTweenModuleUI
	{
		public static TweenerCore<float, float, NoOptions> DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration).WithTarget(target);
		}

		public static TweenerCore<float, float, NoOptions> DOFade(this Graphic target, float endValue, float duration)
		{
			return DOTween.To(() => target.color.a, x =>
			{
				Color color = target.color;
				color.a = x;
				target.color = color;
			}, endValue, duration).WithTarget(target);
		}

		public static TweenerCore<Color, Color, NoOptions> DOColor(this Graphic target, Color endValue, float duration)
		{
			return DOTween.To(ColorPlugin.Instance, () => target.color, x => target.color = x, endValue, duration).WithTarget(target);
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			TweenerCore<Vector2, Vector2, VectorOptions> t = DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration);
			t.plugOptions.snapping = snapping;
			return t.WithTarget(target);
		}

		/// <summary>
		/// Only y changes here because the setter keeps the current x. The library does this with a
		/// Y axis constraint and also takes an optional snapping argument, which this stub lacks.
		/// </summary>
		public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration)
		{
			return DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = new Vector2(target.anchoredPosition.x, x.y), new Vector2(0f, endValue), duration).WithTarget(target);
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
		{
			return DOTween.To(() => target.sizeDelta, x => target.sizeDelta = x, endValue, duration).WithTarget(target);
		}

		/// <summary>
		/// Vibrato has no default here, while the library's version defaults it to 10.
		/// </summary>
		public static Tweener DOPunchAnchorPos(this RectTransform target, Vector2 punch, float duration, int vibrato, float elasticity = 1f, bool snapping = false)
		{
			Vector3[] offsets = ShortcutExtensions.PunchOffsets(punch, duration, vibrato, elasticity);
			return ShortcutExtensions.Offsets(() => target.anchoredPosition, x => target.anchoredPosition = x, offsets, duration, snapping).WithTarget(target);
		}

		public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, Vector2 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
		{
			Vector3[] offsets = ShortcutExtensions.ShakeOffsets(strength, duration, vibrato, randomness, fadeOut);
			return ShortcutExtensions.Offsets(() => target.anchoredPosition, x => target.anchoredPosition = x, offsets, duration, snapping).WithTarget(target);
		}

		public static class Utils
		{
			// The anchored position that puts 'to's pivot on the centre of 'from's rect.
			public static Vector2 SwitchToRectTransform(RectTransform from, RectTransform to)
			{
				Vector3 world = from.TransformPoint(from.rect.center);
				Vector3 local = to.parent != null ? to.parent.InverseTransformPoint(world) : world;
				Vector3 current = to.localPosition;
				return to.anchoredPosition + new Vector2(local.x - current.x, local.y - current.y);
			}
		}

		public static TweenerCore<float, float, NoOptions> DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration)
		{
			return DOTween.To(() => target.verticalNormalizedPosition, x => target.verticalNormalizedPosition = x, endValue, duration).WithTarget(target);
		}
	}
}
