/*
 * Moves a spirit body in one of two ways: a straight linear tween between two points, or a
 * continuous path driven by InfinityTrajectoryMoveHelper. After a straight flight, the looping
 * speed starts at the straight speed and tweens to the looping speed. The audio source plays while
 * the spirit is active. Disable kills both tweens, stops the helper and sound, and hides the
 * object. Init must run before Disable or Fly, because both use the helper.
 */
using System;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_CarSpiritCommon : MonoBehaviour
	{
		[SerializeField]
		private Transform _body;

		[SerializeField]
		private AudioSource _source;

		[SerializeField]
		private Vector2 _infinityScale = new Vector2(0.2f, 0.2f);

		[SerializeField]
		[NormalizedRange]
		private float _infinityPhase = 0.75f;

		[SerializeField]
		private float _adaptInfinityDuration = 1.5f;

		[SerializeField]
		private float _infinitySpeed = 0.3f;

		[SerializeField]
		private float _straightSpeed = 0.2f;

		private float _adaptingInfinitySpeed;

		private Tween _flyTween;
		private Tween _adaptSpeedTween;

		private InfinityTrajectoryMoveHelper _moveHelper;

		/// <summary>
		/// True only while the helper is running its loop.
		/// </summary>
		private bool isInfinity
		{
			get
			{
				return _moveHelper != null && _moveHelper.isMoving;
			}
		}

		public void Init()
		{
			// The helper is created once; later calls keep the existing one.
			if(_moveHelper == null)
			{
				_moveHelper = new InfinityTrajectoryMoveHelper();
			}
		}

		public void Disable()
		{
			_flyTween.KillSafe();
			_adaptSpeedTween.KillSafe();
			_moveHelper.Stop();
			_source.Stop();
			gameObject.SetActive(false);
		}

		public void Idle(Transform point)
		{
			// A spirit that is already looping is left alone, so repeated Idle calls do not
			// restart it or jump the body.
			if(isInfinity)
			{
				return;
			}

			gameObject.SetActive(true);
			_flyTween.KillSafe();
			_adaptSpeedTween.KillSafe();
			_source.PlayIfNotPlaying();

			_body.localPosition = point.localPosition;
			// Idle starts at full looping speed, with no ramp.
			_adaptingInfinitySpeed = _infinitySpeed;
			FlyAlongInfinity();
		}

		public void Fly(Transform startPoint, Transform endPoint, Action onComplete)
		{
			gameObject.SetActive(true);
			_moveHelper.Stop();
			_flyTween.KillSafe();
			_source.PlayIfNotPlaying();

			var end = endPoint.localPosition;
			var start = startPoint.localPosition;
			// The duration is the distance divided by the straight speed: a distance of 1.0 at 0.2
			// takes 5 seconds.
			var duration = (end - start).magnitude / _straightSpeed;

			_body.localPosition = start;
			_flyTween = _body
				.DOLocalMove(end, duration).SetEase(Ease.Linear)
				.OnComplete(() =>
				{
					// The speed ramp and the loop start before the caller's callback runs.
					AdaptInfinitySpeed();
					FlyAlongInfinity();
					onComplete();
				});
		}

		private void AdaptInfinitySpeed()
		{
			// The speed begins at the straight speed and tweens to the looping speed, for example
			// from 0.2 to 0.3 over 1.5 seconds.
			_adaptingInfinitySpeed = _straightSpeed;
			_adaptSpeedTween = DOTween.To(() => { return _adaptingInfinitySpeed; }, x => { _adaptingInfinitySpeed = x; },
				_infinitySpeed, _adaptInfinityDuration);
		}

		private void FlyAlongInfinity()
		{
			// Speed is passed as a function, so the helper can read the value AdaptInfinitySpeed
			// is tweening rather than a copy taken at this call.
			_moveHelper.Move(this, _body, _infinityScale.x, _infinityScale.y, _infinityPhase, () => { return _adaptingInfinitySpeed; });
		}
	}
}
