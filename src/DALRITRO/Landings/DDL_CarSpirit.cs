/*
 * Moves a target that plays a sound between a wait point and a kit point, looping it on an
 * InfinityTrajectoryMoveHelper path while it waits. FlyOverRepairBox starts the loop at the wait
 * point. MoveToKitPoint stops the loop, flies straight to the kit, then hides the object and
 * raises onKitReached. MoveToWaitPoint shows the object again, flies it back and resumes looping.
 * Straight flights take distance divided by _straightSpeed, and the loop after a return eases from
 * that speed up to _infinitySpeed.
 */
using System;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class DDL_CarSpirit : MonoBehaviour
	{
		[SerializeField]
		private AudioSource _source;

		[SerializeField]
		private Transform _target;

		[SerializeField]
		private Transform _waitPoint;

		[SerializeField]
		private Transform _kitPoint;

		[SerializeField]
		private Vector2 _infinityScale = new Vector2(.2f, .2f);

		[SerializeField]
		private float _adaptInfinityDuration = 1.5f;

		[SerializeField, NormalizedRange]
		private float _initInfinityPhase = .75f;

		[SerializeField]
		private float _infinitySpeed = .3f;

		[SerializeField]
		private float _straightSpeed = .3f;

		private float _adaptingInfinitySpeed;

		private InfinityTrajectoryMoveHelper _moveHelper;

		public event Action onKitReached;
		
		private void CreateMoveHelper()
		{
			_moveHelper = new InfinityTrajectoryMoveHelper();
		}
		
		public void FlyOverRepairBox()
		{
			CreateMoveHelper();
			gameObject.SetActive(true);
			_source.Play();
			_target.localPosition = _waitPoint.localPosition;
			
			_moveHelper.Move(
				this,
				_target,
				_infinityScale.x,
				_infinityScale.y,
				_initInfinityPhase,
				() => _infinitySpeed
			);
		}

		public void MoveToKitPoint()
		{
			// Needs a helper made by FlyOverRepairBox or MoveToWaitPoint beforehand.
			_moveHelper.Stop();
			
			var endPos = _kitPoint.position;
			var startPos = _target.position;
			var sqrMagnitude = (endPos - startPos).magnitude;
			// Keeps the straight speed constant: a 0.6 unit gap at 0.3 units per second takes 2
			// seconds.
			var duration = sqrMagnitude / _straightSpeed;
			
			_target.DOMove(endPos, duration)
				.SetEase(Ease.Linear)
				.OnComplete(OnMoveToKitPointComplete);
		}

		private void OnMoveToKitPointComplete()
		{
			gameObject.SetActive(false);
			onKitReached.InvokeSafe();
		}

		public void MoveToWaitPoint()
		{
			CreateMoveHelper();
			gameObject.SetActive(true);
			_source.Play();
			
			// Unlike the kit flight, this one measures and moves in local positions.
			var endPos = _waitPoint.localPosition;
			var startPos = _target.localPosition;
			var sqrMagnitude = (endPos - startPos).magnitude;
			var duration = sqrMagnitude / _straightSpeed;
			
			_target.DOLocalMove(endPos, duration)
				.SetEase(Ease.Linear)
				.OnComplete(OnMoveToWaitPointComplete);
		}

		private void OnMoveToWaitPointComplete()
		{
			AdaptInfinitySpeed();
			
			// The getter lets the loop read _adaptingInfinitySpeed as the tween in
			// AdaptInfinitySpeed raises it.
			_moveHelper.Move(
				this,
				_target,
				_infinityScale.x,
				_infinityScale.y,
				_initInfinityPhase,
				() => _adaptingInfinitySpeed
			);
		}

		private void AdaptInfinitySpeed()
		{
			_adaptingInfinitySpeed = _straightSpeed;
			
			DOTween.To(
				() => _adaptingInfinitySpeed,
				x => _adaptingInfinitySpeed = x,
				_infinitySpeed,
				_adaptInfinityDuration
			);
		}
	}
}
