/*
 * An auto walk controller that turns walk commands into horizontal movement on a RaceWalkWorker.
 * It uses the owner's walk speed, negated for left, and flips a sprite to face the direction.
 * Subclasses choose which sprite to flip by overriding CaptureSprite.
 */
using UnityEngine;

namespace Race
{
	public class RaceAutoPhysWalkController : BaseAutoWalkController
	{
		protected SpriteRenderer _sprite;

		private RaceWalkWorker _worker;

		protected override void InitInternal()
		{
			base.InitInternal();
			CaptureSprite();
			_worker = GetComponent<RaceWalkWorker>();
			// The worker is taken from this GameObject and bound to the walk target.
			_worker.Init(_target);
		}

		protected virtual void CaptureSprite()
		{
			_sprite = _animator.GetComponent<SpriteRenderer>();
		}

		protected override void WalkLeft()
		{
			base.WalkLeft();
			FlipLeft();
			_worker.Move(-_owner.walkSpeed);
		}

		protected override void WalkRight()
		{
			base.WalkRight();
			FlipRight();
			_worker.Move(_owner.walkSpeed);
		}

		protected override void StopWalking()
		{
			base.StopWalking();
			// A speed of 0 stops the worker's horizontal movement.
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
