// Stand-in for the library's 2D physics module: shortcut tweens on 2D rigidbodies.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTweenModulePhysics2D
	{
		public static TweenerCore<Vector2, Vector2, VectorOptions> DOMove(this Rigidbody2D target, Vector2 endValue, float duration, bool snapping = false)
		{
			TweenerCore<Vector2, Vector2, VectorOptions> t = DOTween.To(() => target.position, x => target.position = x, endValue, duration);
			t.plugOptions.snapping = snapping;
			return t.WithTarget(target);
		}
	}
}
