// Stand-in for the library's shortcut tweens on transforms, materials and tweens.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		internal static T WithTarget<T>(this T t, object target) where T : Tween
		{
			t.target = target;
			return t;
		}

		internal static TweenerCore<Vector3, Vector3, VectorOptions> Snapped(this TweenerCore<Vector3, Vector3, VectorOptions> t, bool snapping)
		{
			t.plugOptions.snapping = snapping;
			return t;
		}

		#region Transform

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.To(() => target.position, x => target.position = x, endValue, duration).Snapped(snapping).WithTarget(target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.position, x => target.position = new Vector3(x.x, target.position.y, target.position.z), new Vector3(endValue, 0f, 0f), duration).WithTarget(target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.position, x => target.position = new Vector3(target.position.x, x.y, target.position.z), new Vector3(0f, endValue, 0f), duration).WithTarget(target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration).Snapped(snapping).WithTarget(target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.localPosition, x => target.localPosition = new Vector3(x.x, target.localPosition.y, target.localPosition.z), new Vector3(endValue, 0f, 0f), duration).WithTarget(target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.localPosition, x => target.localPosition = new Vector3(target.localPosition.x, x.y, target.localPosition.z), new Vector3(0f, endValue, 0f), duration).WithTarget(target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration).WithTarget(target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
		{
			return ShortcutExtensions.DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.localScale, x => target.localScale = new Vector3(x.x, target.localScale.y, target.localScale.z), new Vector3(endValue, 0f, 0f), duration).WithTarget(target);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.localScale, x => target.localScale = new Vector3(target.localScale.x, x.y, target.localScale.z), new Vector3(0f, endValue, 0f), duration).WithTarget(target);
		}

		public static TweenerCore<Quaternion, Vector3, NoOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return DOTween.To(RotatePlugin.Get(mode), () => target.rotation, x => target.rotation = x, endValue, duration).WithTarget(target);
		}

		public static TweenerCore<Quaternion, Vector3, NoOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return DOTween.To(RotatePlugin.Get(mode), () => target.localRotation, x => target.localRotation = x, endValue, duration).WithTarget(target);
		}

		public static TweenerCore<Quaternion, Quaternion, NoOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
		{
			return DOTween.To(QuaternionPlugin.Instance, () => target.rotation, x => target.rotation = x, endValue, duration).WithTarget(target);
		}

		public static TweenerCore<Quaternion, Quaternion, NoOptions> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
		{
			return DOTween.To(QuaternionPlugin.Instance, () => target.localRotation, x => target.localRotation = x, endValue, duration).WithTarget(target);
		}

		// Moves in a straight line to endValue while hopping numJumps times jumpPower high.
		public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			return ShortcutExtensions.Jump(target, () => target.position, x => target.position = x, endValue, jumpPower, numJumps, duration, snapping);
		}

		public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			return ShortcutExtensions.Jump(target, () => target.localPosition, x => target.localPosition = x, endValue, jumpPower, numJumps, duration, snapping);
		}

		private static Sequence Jump(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
		{
			if (numJumps < 1)
			{
				numJumps = 1;
			}
			Vector3 start = Vector3.zero;
			// Each hop is a parabola: height 4k(1-k) at hop progress k, peaking at jumpPower.
			TweenerCore<float, float, NoOptions> hop = DOTween.To(
				() =>
				{
					start = getter();
					return 0f;
				},
				k =>
				{
					float hopProgress = k * numJumps - (float)Math.Floor(k * numJumps);
					if (k >= 1f)
					{
						hopProgress = 0f;
					}
					Vector3 position = start + (endValue - start) * k;
					position.y += jumpPower * 4f * hopProgress * (1f - hopProgress);
					if (snapping)
					{
						position = new Vector3((float)Math.Round(position.x), (float)Math.Round(position.y), (float)Math.Round(position.z));
					}
					setter(position);
				},
				1f,
				duration).SetEase(Ease.Linear);
			return DOTween.Sequence().Append(hop).WithTarget(target);
		}

		public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			return ShortcutExtensions.Offsets(() => target.localPosition, x => target.localPosition = x, ShortcutExtensions.PunchOffsets(punch, duration, vibrato, elasticity), duration, false).WithTarget(target);
		}

		public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			return ShortcutExtensions.Offsets(() => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), ShortcutExtensions.PunchOffsets(punch, duration, vibrato, elasticity), duration, false).WithTarget(target);
		}

		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			return ShortcutExtensions.Offsets(() => target.localScale, x => target.localScale = x, ShortcutExtensions.PunchOffsets(punch, duration, vibrato, elasticity), duration, false).WithTarget(target);
		}

		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
		{
			return ShortcutExtensions.Offsets(() => target.localPosition, x => target.localPosition = x, ShortcutExtensions.ShakeOffsets(strength, duration, vibrato, randomness, fadeOut), duration, snapping).WithTarget(target);
		}

		public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
		{
			return ShortcutExtensions.Offsets(() => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), ShortcutExtensions.ShakeOffsets(strength, duration, vibrato, randomness, fadeOut), duration, false).WithTarget(target);
		}

		public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
		{
			return ShortcutExtensions.Offsets(() => target.localScale, x => target.localScale = x, ShortcutExtensions.ShakeOffsets(new Vector3(strength, strength, strength), duration, vibrato, randomness, fadeOut), duration, false).WithTarget(target);
		}

		// Moves by the given amount, adding each step to the current position so other tweens on it still apply.
		public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
		{
			Vector3 applied = Vector3.zero;
			return DOTween.To(() => applied, x =>
			{
				Vector3 step = x - applied;
				applied = x;
				target.position += step;
			}, byValue, duration).WithTarget(target);
		}

		public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
		{
			Vector3 applied = Vector3.zero;
			return DOTween.To(() => applied, x =>
			{
				Vector3 step = x - applied;
				applied = x;
				target.localPosition += step;
			}, byValue, duration).WithTarget(target);
		}

		public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
		{
			return ShortcutExtensions.PathTween(() => target.position, x => target.position = x, path, duration, pathType, pathMode, resolution).WithTarget(target);
		}

		public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
		{
			return ShortcutExtensions.PathTween(() => target.localPosition, x => target.localPosition = x, path, duration, pathType, pathMode, resolution).WithTarget(target);
		}

		private static TweenerCore<Vector3, Path, PathOptions> PathTween(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
		{
			TweenerCore<Vector3, Path, PathOptions> t = DOTween.To(PathPlugin.Instance, getter, setter, new Path(path, resolution), duration);
			t.plugOptions.pathType = pathType;
			t.plugOptions.mode = pathMode;
			return t;
		}

		#endregion

		#region Component, Material, Tween

		// Kills every tween whose target is this component; returns how many.
		public static int DOKill(this Component target, bool complete = false)
		{
			return TweenManager.KillByTarget(target, complete);
		}

		// Fades the alpha of the material's main colour ("_Color").
		public static TweenerCore<float, float, NoOptions> DOFade(this Material target, float endValue, float duration)
		{
			int colorID = Shader.PropertyToID("_Color");
			return DOTween.To(() => target.GetColor(colorID).a, x =>
			{
				Color color = target.GetColor(colorID);
				color.a = x;
				target.SetColor(colorID, color);
			}, endValue, duration).WithTarget(target);
		}

		public static TweenerCore<float, float, NoOptions> DOFloat(this Material target, float endValue, int propertyID, float duration)
		{
			return DOTween.To(() => target.GetFloat(propertyID), x => target.SetFloat(propertyID, x), endValue, duration).WithTarget(target);
		}

		public static Tweener DOTimeScale(this Tween target, float endValue, float duration)
		{
			return DOTween.To(() => target.timeScale, x => target.timeScale = x, endValue, duration).WithTarget(target);
		}

		#endregion

		#region Offset curves

		internal static Tweener Offsets(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] offsets, float duration, bool snapping)
		{
			// Each offset here gets an equal share of the tween's time, which differs from the
			// library: its punch and shake tweens give their segments different durations.
			TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(new OffsetPathPlugin(offsets), getter, setter, Vector3.zero, duration);
			t.plugOptions.snapping = snapping;
			return t;
		}

		// Out to the punch, back past the start by 'elasticity' of it, and so on, shrinking to rest at the start.
		internal static Vector3[] PunchOffsets(Vector3 punch, float duration, int vibrato, float elasticity)
		{
			elasticity = Mathf.Clamp01(elasticity);
			int count = Math.Max(2, (int)(vibrato * duration));
			Vector3[] offsets = new Vector3[count];
			for (int i = 0; i < count - 1; i++)
			{
				float decay = (float)(count - 1 - i) / (count - 1);
				offsets[i] = punch * (decay * (i % 2 == 0 ? 1f : -elasticity));
			}
			offsets[count - 1] = Vector3.zero;
			return offsets;
		}

		// Alternating random offsets within the strength on each axis; randomness (0..180) widens the spread
		// of their sizes, fadeOut shrinks them towards the end. The last offset returns to the start.
		internal static Vector3[] ShakeOffsets(Vector3 strength, float duration, int vibrato, float randomness, bool fadeOut)
		{
			int count = Math.Max(2, (int)(vibrato * duration));
			// Here randomness only varies the size of each axis's step, which differs from the
			// library: there it sets how far the shake direction may turn from one step to the
			// next.
			float spread = Mathf.Clamp(randomness, 0f, 180f) / 180f;
			float signX = UnityEngine.Random.value < 0.5f ? -1f : 1f;
			float signY = UnityEngine.Random.value < 0.5f ? -1f : 1f;
			float signZ = UnityEngine.Random.value < 0.5f ? -1f : 1f;
			Vector3[] offsets = new Vector3[count];
			for (int i = 0; i < count - 1; i++)
			{
				float decay = fadeOut ? (float)(count - 1 - i) / (count - 1) : 1f;
				offsets[i] = new Vector3(
					strength.x * signX * UnityEngine.Random.Range(1f - spread, 1f),
					strength.y * signY * UnityEngine.Random.Range(1f - spread, 1f),
					strength.z * signZ * UnityEngine.Random.Range(1f - spread, 1f)) * decay;
				signX = -signX;
				signY = -signY;
				signZ = -signZ;
			}
			offsets[count - 1] = Vector3.zero;
			return offsets;
		}

		#endregion
	}
}
