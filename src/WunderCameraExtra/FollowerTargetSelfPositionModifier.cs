/*
 * On enter, this adds a follower target built from the camera's transform with a fixed offset and
 * tweens its influence from start to end. On exit, it stops that tween, tweens the influence back
 * to start and removes the target when done.
 */
using DG.Tweening;
using UnityEngine;

namespace WunderCameraExtra
{

	public class FollowerTargetSelfPositionModifier : BaseWunderCameraModifier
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
			Transform t = camera.transform;
			if ( null != follower )
			{
				// The transform overload of AddTarget is used here, rather than a position
				// captured once.
				_target = follower.AddTarget ( t , _startInfluence , ( Vector3 ) _offset );
				_target.tween = DOTween.To ( ( ) => _target.influence , ( Vector2 x ) => _target.influence = x , _endInfluence , _enterDuration ).OnKill ( ( ) => _target.tween = null );
			}
		}

		public override void OnExit( WunderCamera camera )
		{
			base.OnExit ( camera );
			WunderCameraFollower follower = camera.follower;
			if ( null != follower )
			{
				// Held in a local so the completion callback removes this target even if a later
				// enter has replaced _target.
				BaseFollowerTarget target = _target;
				if ( null != target.tween )
				{
					target.tween.Kill ( false );
				}
				DOTween.To ( ( ) => target.influence , ( Vector2 x ) => target.influence = x , _startInfluence , _exitDuration ).OnComplete ( ( ) => follower.RemoveTarget ( target ) );
			}
		}

	}

}
