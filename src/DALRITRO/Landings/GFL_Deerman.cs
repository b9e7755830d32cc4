/*
 * Walks a character back and forth along x between two marker points using linear DOTween legs.
 * Partway through each leg it fires a turn animation, and an animation event then starts the leg
 * in the other direction. A kick kills the current leg and restarts it in the same direction after
 * a delay. While coop mode is Coop, a coroutine rescales the leg's speed every frame from the
 * distance to the other character.
 */
using System.Collections;
using DG.Tweening;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class GFL_Deerman : MonoBehaviour
	{
		[SerializeField]
		private float _walkSpeed = 0.15f;
		[SerializeField, NormalizedRange]
		private float _turnNormTime = 0.8f;
		[SerializeField]
		private float _walkDelayOnKick = 1.5f;
		[SerializeField]
		private FloatRange _runDistanceRange = new FloatRange(0F, 0.4F);
		[SerializeField]
		private FloatRange _stopDistanceRange = new FloatRange(0.3F, 0.4F);
		[SerializeField]
		private FloatRange _runTimeScaleRange = new FloatRange(3F, 1F);
		[SerializeField]
		private FloatRange _stopTimeScaleRange = new FloatRange(0F, 1F);
		[SerializeField]
		private Transform _turnLeftPoint;
		[SerializeField]
		private Transform _turnRightPoint;
		[SerializeField]
		private Animator _animator;
		[SerializeField]
		private GFL_DeermanMouth _mouth;
		[SerializeField]
		private Transform _selfMovableRoot;
		[SerializeField]
		private Transform _broMovableRoot;

		private static readonly int kIsTalkingTriggerHash = Animator.StringToHash("IsTalking");
		private static readonly int kIsWalkingTriggerHash = Animator.StringToHash("IsWalking");
		private static readonly int kIsTurningLeftTriggerHash = Animator.StringToHash("IsTurningLeft");
		private static readonly int kIsTurningRightTriggerHash = Animator.StringToHash("IsTurningRight");

		/// <summary>
		/// The marker x values are read once in Awake, so moving the markers later has no effect.
		/// </summary>
		private float _turnLeftX;
		private float _turnRightX;

		private float _delayTimer;
		private bool _isWaitingForTurn;
		/// <summary>
		/// Kept through a kick so that ResumeWalkCoroutine knows which leg to restart. ResetState
		/// sets it to None, which also stops OnCoopOn from starting speed updates.
		/// </summary>
		private Direction _direction;
		private Tween _walkTween;
		private Coroutine _resumeWalkCoroutine;
		private Coroutine _updateWalkSpeedCoroutine;

		private void Awake()
		{
			CaptureTurnXPoints();
			Subscribe();
		}

		private void OnDestroy()
		{
			Unsubscribe();
		}

		private void CaptureTurnXPoints()
		{
			_turnLeftX = _turnLeftPoint.localPosition.x;
			_turnRightX = _turnRightPoint.localPosition.x;
		}

		/// <summary>
		/// Clears the direction, the pending turn, the tween and both coroutines, so Disable, Idle
		/// and Walk each start from the same blank state.
		/// </summary>
		private void ResetState()
		{
			_direction = Direction.None;
			_isWaitingForTurn = false;
			_walkTween.KillSafe();
			this.StopCoroutineSafe(ref _resumeWalkCoroutine);
			this.StopCoroutineSafe(ref _updateWalkSpeedCoroutine);
		} 

		public void Disable()
		{
			ResetState();
			gameObject.SetActive(false);
		}

		public void Idle()
		{
			ResetState();
			_animator.SetTrigger(kIsTalkingTriggerHash);
		}

		public void Walk()
		{
			ResetState();
			// WalkRight runs before the coop check because OnCoopOn starts speed updates only once
			// a direction is set.
			WalkRight();
			OnCoopModeChanged(UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.I.mode);
			_animator.SetTrigger(kIsWalkingTriggerHash);
		}

		private void AnimEvent_WalkRight()
		{
			WalkRight();
		}

		private void AnimEvent_WalkLeft()
		{
			WalkLeft();
		}

		private void WalkRight()
		{
			var startX = _selfMovableRoot.localPosition.x;
			// The duration is distance divided by speed, so the pace stays constant wherever the
			// leg starts. For example, with the right marker at x 0.6, a start of 0 and a speed of
			// 0.15, the leg lasts 4 seconds and the turn fires at 3.2 seconds with the default
			// 0.8.
			var tweenDuration = Mathf.Abs(_turnRightX - startX) / _walkSpeed;

			_isWaitingForTurn = true;
			_direction = Direction.Right;
			_walkTween.KillSafe();
			_walkTween = _selfMovableRoot
				.DOLocalMoveX(_turnRightX, tweenDuration)
				.OnUpdate(TurnLeftIfReady)
				.SetEase(Ease.Linear);
		}

		private void WalkLeft()
		{
			var startX = _selfMovableRoot.localPosition.x;
			var tweenDuration = Mathf.Abs(_turnLeftX - startX) / _walkSpeed;

			_isWaitingForTurn = true;
			_direction = Direction.Left;
			_walkTween.KillSafe();
			_walkTween = _selfMovableRoot
				.DOLocalMoveX(_turnLeftX, tweenDuration)
				.OnUpdate(TurnRightIfReady)
				.SetEase(Ease.Linear);
		}

		/// <summary>
		/// Runs on every tween update. _isWaitingForTurn makes the turn trigger and the mouth move
		/// happen only once per leg.
		/// </summary>
		private void TurnRightIfReady()
		{
			if(!_isWaitingForTurn)
			{
				return;
			}

			var elapsedPercentage = _walkTween.ElapsedPercentage();
			if(elapsedPercentage >= _turnNormTime)
			{
				_isWaitingForTurn = false;
				_animator.SetTrigger(kIsTurningRightTriggerHash);
				_mouth.OnTurnRight();
			}
		}

		private void TurnLeftIfReady()
		{
			if(!_isWaitingForTurn)
			{
				return;
			}

			var elapsedPercentage = _walkTween.ElapsedPercentage();
			if(elapsedPercentage >= _turnNormTime)
			{
				_isWaitingForTurn = false;
				_animator.SetTrigger(kIsTurningLeftTriggerHash);
				_mouth.OnTurnLeft();
			}
		}

		private void StartUpdatingWalkSpeed()
		{
			if(_updateWalkSpeedCoroutine == null)
			{
				_updateWalkSpeedCoroutine = StartCoroutine(UpdateWalkSpeedCoroutine());
			}
		}

		private void StopUpdatingWalkSpeed()
		{
			this.StopCoroutineSafe(ref _updateWalkSpeedCoroutine);
		}


		/// <summary>
		/// Loops until stopped and skips frames with no active tween, such as the pause after a
		/// kick. Distances are measured in world space.
		/// </summary>
		private IEnumerator UpdateWalkSpeedCoroutine()
		{
			while(true)
			{
				if(_walkTween != null && _walkTween.IsActive())
				{
					var broX = _broMovableRoot.position.x;
					var deermanX = _selfMovableRoot.position.x;
					var distance = Mathf.Abs(broX - deermanX);

					switch(_direction)
					{
						// Run is used while the other character is behind, at lower x; Stop is
						// used when it is level or ahead.
						case Direction.Right:
						{
							if(broX < deermanX)
							{
								Run(distance);
							}
							else
							{
								Stop(distance);
							}
							break;
						}

						case Direction.Left:
						{
							if(broX > deermanX)
							{
								Run(distance);
							}
							else
							{
								Stop(distance);
							}
							break;
						}
					}
				}

				yield return null;
			}
		}

		private void Run(float distance)
		{
			// With the default ranges, the time scale is taken from 3 down to 1 over distances
			// from 0 to 0.4, and a scale above 1 plays the leg faster.
			_walkTween.timeScale = MathExt.LerpClamp(distance, _runDistanceRange, _runTimeScaleRange);
		}

		private void Stop(float distance)
		{
			// The default stop ranges give time scales from 0 to 1 over distances from 0.3 to 0.4.
			// A scale of 0 halts the leg without killing it.
			_walkTween.timeScale = MathExt.LerpClamp(distance, _stopDistanceRange, _stopTimeScaleRange);
		}

		public void OnKickEvent()
		{
			// Clears the pending turn and kills the tween to freeze the character in place, but
			// leaves _direction unchanged for the resume.
			_isWaitingForTurn = false;
			_walkTween.KillSafe();
			this.StopCoroutineSafe(ref _resumeWalkCoroutine);
			_resumeWalkCoroutine = StartCoroutine(ResumeWalkCoroutine());
		}

		private IEnumerator ResumeWalkCoroutine()
		{
			_delayTimer = 0F;
			while(_walkDelayOnKick > _delayTimer)
			{
				yield return null;
				// The timer advances after each yielded frame, so with the default 1.5 the walk
				// resumes on the first frame past 1.5 seconds.
				_delayTimer += Time.deltaTime;
			}

			// The new leg measures its duration from the current x, so it covers only the
			// remaining distance at walk speed.
			switch(_direction)
			{
				case Direction.Right:
				{
					WalkRight();
					break;
				}

				case Direction.Left:
				{
					WalkLeft();
					break;
				}
			}
		}

		private void OnCoopOn()
		{
			if(_direction != Direction.None)
			{
				StartUpdatingWalkSpeed();
			}
		}

		private void OnCoopOff()
		{
			StopUpdatingWalkSpeed();
			if(_walkTween != null)
			{
				_walkTween.timeScale = 1F;
			}
		}

		private void OnCoopModeChanged(CoopMode mode)
		{
			switch(mode)
			{
				case CoopMode.Coop:
				{
					OnCoopOn();
					break;
				}

				default:
				{
					OnCoopOff();
					break;
				}
			}
		}

		private void Subscribe()
		{
			UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.I.onModeChanged += OnCoopModeChanged;
		}

		private void Unsubscribe()
		{
			if(UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.isDestroyed)
			{
				return;
			}

			UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.I.onModeChanged -= OnCoopModeChanged;
		}
	}
}
