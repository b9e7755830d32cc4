/*
 * On enter, this adds a fixed follower target at the camera's position at that moment plus an
 * offset, and tweens its influence from start to end. On exit, it tweens the influence back to
 * start and then removes the target from the follower.
 */
using DG.Tweening;
using UnityEngine;

namespace WunderCameraExtra
{

	public class FollowerFixSelfPositionModifier : BaseWunderCameraModifier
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
				Vector3 p = camera.transform.position + ( Vector3 ) _offset;
				_target = follower.AddTarget ( p , _startInfluence );
				_target.tween = DOTween.To ( ( ) => _target.influence , ( Vector2 x ) => _target.influence = x , _endInfluence , _enterDuration ).OnKill ( ( ) => _target.tween = null );
			}
		}

		public override void OnExit( WunderCamera camera )
		{
			base.OnExit ( camera );
			WunderCameraFollower follower = camera.follower;
			if ( null != follower )
			{
				// Copied to a local so the completion callback removes this target even if a later
				// enter has replaced _target.
				BaseFollowerTarget target = _target;
				if ( null != _target.tween )
				{
					_target.tween.Kill ( false );
				}
				DOTween.To ( ( ) => target.influence , ( Vector2 x ) => target.influence = x , _startInfluence , _exitDuration ).OnComplete ( ( ) => follower.RemoveTarget ( target ) );
			}
		}

	}

}
