/*
 * Adds a follower target for an assignable Transform with an offset, tweening its influence from
 * start to end on enter. On exit it kills that tween, tweens back to start and removes the target
 * on completion. The follower-side object is exposed through followerTarget.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace WunderCameraExtra
{

	public class FollowerTargetTransformModifier : BaseWunderCameraModifier
	{

		/// <summary>
		/// The scene Transform handed to the follower; the follower target object itself is
		/// _followerTarget.
		/// </summary>
		[SerializeField]
		private Transform _target;

		public BaseFollowerTarget followerTarget
		{
			get
			{
				return _followerTarget;
			}
		}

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

		public Transform target
		{
			get
			{
				return _target;
			}
			set
			{
				_target = value;
			}
		}

		private BaseFollowerTarget _followerTarget;

		public override void OnEnter( WunderCamera camera )
		{
			base.OnEnter ( camera );
			WunderCameraFollower follower = camera.follower;
			if ( null != follower )
			{
				_followerTarget = follower.AddTarget ( _target , _startInfluence , ( Vector3 ) _offset );
				_followerTarget.tween = DOTween.To ( ( ) => _followerTarget.influence , ( Vector2 x ) => _followerTarget.influence = x , _endInfluence , _enterDuration ).OnKill ( ( ) => _followerTarget.tween = null );
			}
		}

		public override void OnExit( WunderCamera camera )
		{
			base.OnExit ( camera );
			WunderCameraFollower follower = camera.follower;
			if ( null != follower )
			{
				_followerTarget.tween.KillSafe ( false );
				// Captured locally so the removal acts on this target even if a later enter
				// replaces _followerTarget.
				BaseFollowerTarget exitingTarget = _followerTarget;
				DOTween.To ( ( ) => exitingTarget.influence , ( Vector2 x ) => exitingTarget.influence = x , _startInfluence , _exitDuration ).OnComplete ( ( ) => follower.RemoveTarget ( exitingTarget ) );
			}
		}

	}

}
