/*
 * A pointer-driven walk controller that moves a RaceWalkWorker at the owner's walk speed, negated
 * for left, and flips the animator's sprite to face the direction.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace Race
{
	public class RacePointerPhysWalkController : BasePointerWalkController
	{
		private SpriteRenderer _sprite;

		private RaceWalkWorker _worker;

		protected override void InitInternal()
		{
			base.InitInternal();
			// Assigned after base initialization, replacing the base camera with the race camera's
			// slave camera.
			_baseCamera = UnitySemiSingleton<BaseRaceManager>.I.camera.slave.camera;
			_sprite = _animator.GetComponent<SpriteRenderer>();
			_worker = GetComponent<RaceWalkWorker>();
			_worker.Init(_target);
		}

		protected override void WalkLeft()
		{
			base.WalkLeft();
			_worker.Move(-_owner.walkSpeed);
			FlipLeft();
		}

		protected override void WalkRight()
		{
			base.WalkRight();
			_worker.Move(_owner.walkSpeed);
			FlipRight();
		}

		protected override void StopWalking()
		{
			base.StopWalking();
			// Stopping always sets the worker's speed to 0.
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
