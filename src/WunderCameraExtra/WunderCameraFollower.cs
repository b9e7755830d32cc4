/*
 * Moves the master's transform toward a goal built from a list of follower targets each time Apply
 * runs. Targets enter through AddTarget, which skips duplicates. They leave through RemoveTarget,
 * either at once or after a tween fades their influence to zero. Apply sums influences and
 * influence-weighted points per axis, GetGoal turns those sums into a goal, and the smooth factor
 * then blends between that goal and the current position. Init must run before Apply because it
 * caches the transform that Apply reads and writes; z is never changed.
 */
using System.Collections.Generic;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// Moves the camera towards its targets. Per axis, the goal is the influence-weighted mean of
	/// the targets' points (plus offsets); while the summed influence is below 1 the camera is
	/// pulled only that part of the way. Smooth (0..1 per axis) is the share of the old position
	/// kept each frame.
	/// </summary>
	public class WunderCameraFollower : BaseWunderCameraEffector
	{
		[SerializeField]
		private Vector2 _smooth = new Vector2(0.9f, 0.9f);

		/// <summary>
		/// Each instance is stored at most once, since every add goes through the Contains check.
		/// Order does not matter because Apply only sums over the list.
		/// </summary>
		private readonly List<BaseFollowerTarget> _targets = new List<BaseFollowerTarget>();

		private Transform _transform;

		public Vector2 smooth
		{
			get { return _smooth; }
			set { _smooth = value; }
		}

		protected override void Init()
		{
			base.Init();

			_transform = _master.transform;
		}

		public TransformFollowerTarget AddTarget(Transform target)
		{
			return AddTarget(target, Vector2.one, Vector3.zero);
		}

		public TransformFollowerTarget AddTarget(Transform target, Vector2 influence)
		{
			return AddTarget(target, influence, Vector3.zero);
		}

		public TransformFollowerTarget AddTarget(Transform target, Vector2 influence, Vector3 offset)
		{
			var result = new TransformFollowerTarget(target, influence, offset);
			AddTarget(result);
			return result;
		}

		/// <summary>
		/// The target starts with no influence and gains the given one over the duration.
		/// </summary>
		public TransformFollowerTarget AddTarget(Transform target, Vector2 influence, Vector3 offset, float duration)
		{
			var result = AddTarget(target, Vector2.zero, offset);
			// Influence starts at zero and is tweened up to the given value. OnKill clears the
			// stored handle once the tween is killed.
			result.tween = DOTween.To(() => result.influence, x => result.influence = x, influence, duration)
				.OnKill(() => result.tween = null);
			return result;
		}

		public BaseFollowerTarget AddTarget(Vector3 target, Vector2 influence)
		{
			return AddTarget(new PositionFollowerTarget(target, influence, Vector3.zero));
		}

		public BaseFollowerTarget AddTarget(ExternalPositionFollowerTarget.Getter getter, Vector2 influence)
		{
			return AddTarget(new ExternalPositionFollowerTarget(getter, influence, Vector3.zero));
		}

		public BaseFollowerTarget AddTarget(BaseFollowerTarget target)
		{
			if (!_targets.Contains(target))
			{
				_targets.Add(target);
			}

			return target;
		}

		public void RemoveTarget(BaseFollowerTarget target)
		{
			if (null == target)
			{
				return;
			}

			// Any running influence tween is stopped first, so it cannot keep writing to the
			// target or later fire a removal.
			TweenUtility.KillSafe(target.tween);
			_targets.Remove(target);
		}

		/// <summary>
		/// The target's influence fades to zero over the duration, then it is removed.
		/// </summary>
		public void RemoveTarget(BaseFollowerTarget target, float duration)
		{
			RemoveTarget(target, duration, new EaseCurve(Ease.Linear));
		}

		public void RemoveAllTargets()
		{
			// Walks backwards because each call removes an element from the list during the loop.
			for (int i = _targets.Count - 1; i >= 0; --i)
			{
				RemoveTarget(_targets[i]);
			}
		}

		public void RemoveAllTargets(float duration)
		{
			RemoveAllTargets(duration, new EaseCurve(Ease.Linear));
		}

		public void RemoveAllTargets(float duration, EaseCurve ease)
		{
			// Nothing is removed during this loop; each target leaves only when its own fade
			// completes.
			for (int i = _targets.Count - 1; i >= 0; --i)
			{
				RemoveTarget(_targets[i], duration, ease);
			}
		}

		private void RemoveTarget(BaseFollowerTarget target, float duration, EaseCurve ease)
		{
			if (null == target)
			{
				return;
			}

			// A new fade replaces any running tween, so only one tween writes the influence at a
			// time. Only completion removes the target: a fade killed early leaves the target in
			// the list at the influence it had reached.
			TweenUtility.KillSafe(target.tween);
			target.tween = DOTween.To(() => target.influence, x => target.influence = x, Vector2.zero, duration)
				.SetEase(ease)
				.OnComplete(() => _targets.Remove(target));
		}

		public override void Apply()
		{
			int count = _targets.Count;
			if (0 == count)
			{
				return;
			}

			Vector3 current = _transform.position;

			Vector2 weightSum = Vector2.zero;
			Vector2 pointSum = Vector2.zero;

			for (int i = 0; i < count; ++i)
			{
				BaseFollowerTarget target = _targets[i];
				// The offset is added before weighting, and the point's z is ignored.
				Vector3 point = target.position + target.offset;
				Vector2 influence = target.influence;

				weightSum += influence;
				pointSum.x += point.x * influence.x;
				pointSum.y += point.y * influence.y;
			}

			Vector3 goal = current;
			goal.x = GetGoal(current.x, pointSum.x, weightSum.x);
			goal.y = GetGoal(current.y, pointSum.y, weightSum.y);

			Vector3 position = current;
			// Mathf.Lerp clamps smooth to 0..1, where 0 jumps straight to the goal and 1 never
			// moves. For example, with current 0, goal 10 and smooth 0.9, the result is 1.
			position.x = Mathf.Lerp(goal.x, current.x, _smooth.x);
			position.y = Mathf.Lerp(goal.y, current.y, _smooth.y);

			_transform.position = position;
		}

		/// <summary>
		/// When the summed weight is 1 or more, the goal is the weighted mean. Below 1, the goal is
		/// only that share of the way there. For example, targets at 4 and 8 with influence 0.25
		/// each give a sum of 3, a weight of 0.5 and a mean of 6, so from 0 the goal is 3. A zero
		/// or negative summed weight keeps the current value.
		/// </summary>
		private static float GetGoal(float current, float pointSum, float weightSum)
		{
			if (weightSum <= 0f)
			{
				return current;
			}

			float mean = pointSum / weightSum;
			return current + (mean - current) * Mathf.Min(weightSum, 1f);
		}
	}
}
