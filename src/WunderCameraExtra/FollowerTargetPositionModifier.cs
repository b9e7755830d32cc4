/*
 * Adds a follower target at this object's own position plus an offset, tweening its influence from
 * start to end on enter and back to start on exit, after which the target is removed. Only one
 * target is kept in _target, and both tweens are stored on it, so each enter or exit first kills
 * whatever tween is running.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace WunderCameraExtra
{

	public class FollowerTargetPositionModifier : BaseWunderCameraModifier
	{

		[SerializeField]
		private Vector2 _offset;

		[SerializeField]
		private Vector2 _startInfluence;

		[SerializeField]
		private Vector2 _endInfluence;

		[SerializeField]
		private float _enterDuration;

		[SerializeField]
		private float _exitDuration;

		private BaseFollowerTarget _target;

		public override void OnEnter( WunderCamera camera )
		{
			base.OnEnter ( camera );
			WunderCameraFollower follower = camera.follower;
			if ( null != follower )
			{
				Vector3 p = transform.position + ( Vector3 ) _offset;
				// Killing without completing skips a pending exit OnComplete, so the old target is
				// removed here instead, before a new one is added.
				DestroyTween ();
				RemoveTarget ( follower );
				_target = follower.AddTarget ( p , _startInfluence );
				_target.tween = DOTween.To ( 
					( ) => _target.influence , ( Vector2 x ) => _target.influence = x , _endInfluence , _enterDuration ).OnKill ( 
					( ) => _target.tween = null );
			}
		}

		public override void OnExit( WunderCamera camera )
		{
			base.OnExit ( camera );
			WunderCameraFollower follower = camera.follower;
			if ( null != follower )
			{
				DestroyTween ();
				_target.tween = DOTween.To ( 
					( ) => _target.influence , ( Vector2 x ) => _target.influence = x , _startInfluence , _exitDuration )
					.OnComplete ( ( ) => RemoveTarget ( follower ) ).OnKill ( ( ) => _target.tween = null );
			}
		}

		private void RemoveTarget( WunderCameraFollower follower )
		{
			if ( null != _target )
			{
				follower.RemoveTarget ( _target );
			}
		}

		private void DestroyTween()
		{
			if ( null != _target )
			{
				_target.tween.KillSafe ( false );
			}
		}

	}

}
