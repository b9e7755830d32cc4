// Stand-in for the library's sprite module: shortcut tweens on sprite renderers.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTweenModuleSprite
	{
		public static TweenerCore<float, float, NoOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return DOTween.To(() => target.color.a, x =>
			{
				Color color = target.color;
				color.a = x;
				target.color = color;
			}, endValue, duration).WithTarget(target);
		}
	}
}
