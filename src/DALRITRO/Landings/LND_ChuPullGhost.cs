/*
 * Ghost pull strategy. It walks the body in a linear x tween from the start point to the end
 * point, then plays a turn, waits the turn delay, flips right and idles. ForceComplete skips
 * whatever is left and applies the same final pose at the end point. _isComplete is cleared by
 * Pull and set by either ending, so forcing a pull that has already finished does nothing.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_ChuPullGhost : LND_ChuPullBase
	{
		[SerializeField]
		private FloatVariable _turnDelay;
		[SerializeField]
		private FloatVariable _walkSpeed;
		[SerializeField]
		private Transform _startPoint;
		[SerializeField]
		private Transform _endPoint;

		private bool _isComplete;

		private Animator _animator;
		private Transform _body;

		private Tween _walkTween;
		private Coroutine _turnCoroutine;

		public override void Init(Animator animator, Transform body)
		{
			_animator = animator;
			_body = body;
		}

		public override void Pull()
		{
			_isComplete = false;
			var start = _startPoint.localPosition;
			var x0 = start.x;
			var x1 = _endPoint.localPosition.x;
			// The duration is the x distance divided by the walk speed: 4 units at 2 gives 2
			// seconds.
			var duration = Mathf.Abs(x1 - x0) / (float)_walkSpeed;

			_body.localPosition = start;
			// The body starts at the start point facing left; only x is tweened, so y and z stay
			// at the start values.
			_body.FlipLeft();

			_animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool, true);
			_walkTween = _body.DOLocalMoveX(x1, duration).SetEase(Ease.Linear).OnComplete(OnWalkComplete);
		}

		private void OnWalkComplete()
		{
			_animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool, false);
			_turnCoroutine = StartCoroutine(TurnCoroutine());
		}

		private IEnumerator TurnCoroutine()
		{
			_animator.SetTrigger(LND_ChuAnimatorHash.IsTurningMainTrigger);
			// The flip waits until the turn animation has had the delay to play.
			yield return new WaitForSeconds(_turnDelay);
			_body.FlipRight();

			_animator.SetTrigger(LND_ChuAnimatorHash.IsIdlingMainTrigger);
			_isComplete = true;
		}

		public override void ForceComplete()
		{
			// Once the turn has finished or completion has been forced, further calls do nothing;
			// the flag is cleared when a new pull starts.
			if(_isComplete)
			{
				return;
			}

			// The walk tween and the turn coroutine are stopped first, so neither changes the pose
			// after the snap.
			_isComplete = true;
			_walkTween.KillSafe();
			CoroutineUtility.StopCoroutineSafe(this, ref _turnCoroutine);

			_body.FlipRight();
			_body.localPosition = _endPoint.localPosition;
			_animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool, false);
			_animator.SetTrigger(LND_ChuAnimatorHash.IsIdlingMainTrigger);
		}
	}
}
