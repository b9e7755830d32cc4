/*
 * A press-driven walk controller that moves its RaceWalkWorker only when the base delay reports
 * Ready. Stopping always zeroes the speed, and flips set the animator sprite's flipX.
 */
using UnityEngine;

namespace Race
{
	public class RacePressPhysWalkController : BasePressWalkController
	{
		private RaceWalkWorker _worker;

		private SpriteRenderer _sprite;

		protected override void InitInternal()
		{
			base.InitInternal();
			_sprite = _animator.GetComponent<SpriteRenderer>();
			_worker = GetComponent<RaceWalkWorker>();
			_worker.Init(_target);
		}

		protected override void WalkLeft()
		{
			base.WalkLeft();
			// Until the delay is Ready, a press only runs the base handling and the worker is not
			// moved.
			if (Delay.Ready == _delay)
			{
				_worker.Move(-_owner.walkSpeed);
			}
		}

		protected override void WalkRight()
		{
			base.WalkRight();
			if (Delay.Ready == _delay)
			{
				_worker.Move(_owner.walkSpeed);
			}
		}

		protected override void StopWalking()
		{
			base.StopWalking();
			_worker.Move(0);
		}

		protected override void FlipLeft()
		{
			_sprite.flipX = true;
		}

		protected override void FlipRight()
		{
			_sprite.flipX = false;
		}
	}
}
