/*
 * Runs a chameleon pet through four states (Out, Appearing, In and Disappearing) by setting
 * Animator triggers and letting animation-end events finish each transition. While an animation
 * plays, _canChangeState is false, so Appear and Disappear only record the wanted end state in
 * _nextState. The end event then either settles or starts the reverse transition. Once the pet is
 * fully in, a coroutine fires blinks and the pupil component wanders. Init must run before Appear
 * or Disappear, because both notify the owner stored there.
 */
using DALRITRO.Bridges;
using DALRITRO.Utilities;
using System.Collections;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// <see cref="LND_TameChameleon"/>
	/// </summary>
	public class LND_TameChameleon : LND_TamePetBase
	{
		public sealed override TamePetState state => _state;

		[SerializeField] private Animator _animator;
		[SerializeField] private LND_TameChameleonPupil _pupil;

		[Header("Animation")]
		[SerializeField] private float _appearDuration = 1f;
		[SerializeField] private float _disappearDuration = 1f;
		[SerializeField] private FloatRange _blinkDelayRange = new FloatRange(40f, 50f);

		[Header("Audio")]
		[SerializeField] private BaseAudioClipPlayer _talkPlayer;

		private bool _isInited;
		private bool _canChangeState;

		private TamePetState _state;
		private TamePetState _nextState;

		private Coroutine _blinkCoroutine;

		private LND_TamePetOwnerBase _owner;

		private static readonly int kDefaultStateHash = Animator.StringToHash("DEFAULT");
		private static readonly int kIsAppearingTriggerHash = Animator.StringToHash("IsAppearing");
		private static readonly int kIsDisappearingTriggerHash = Animator.StringToHash("IsDisappearing");
		private static readonly int kIsBlinkingTriggerHash = Animator.StringToHash("IsBlinking");
		private static readonly int kIsIdlingTriggerHash = Animator.StringToHash("IsIdling");
		private static readonly int kIsTalkingTriggerHash = Animator.StringToHash("IsTalking");

		public void Init(LND_TamePetOwnerBase owner)
		{
			if (_isInited) return;

			_isInited = true;

			_canChangeState = true;

			_state = TamePetState.Out;
			_nextState = TamePetState.Out;

			_owner = owner;
		}

		public override void AppearInstantly()
		{
			_canChangeState = true;

			_state = _nextState = TamePetState.In;

			gameObject.SetActive(true);

			_animator.SetTrigger(kIsIdlingTriggerHash);

			ScheduleBlink();

			_pupil.Idle();
		}

		public override void DisappearInstantly()
		{
			_canChangeState = true;

			_state = _nextState = TamePetState.Out;

			SetDefaultAnimatorState();

			CancelBlink();

			_pupil.Stop();

			gameObject.SetActive(false);
		}

		public override void Appear()
		{
			// Calling Appear while already appearing cancels a Disappear queued during that
			// animation. For example, Appear from Out, then Disappear mid-animation sets
			// _nextState to Disappearing, then a second Appear puts it back to Appearing, so the
			// appear-end event settles In instead of leaving.
			if (TamePetState.Appearing == _state) _nextState = TamePetState.Appearing;
			if (TamePetState.In == _state || TamePetState.Appearing == _state) return;

			_nextState = TamePetState.Appearing;

			// Reached from Disappearing while the lock is held: the request stays queued, and
			// AnimEvent_OnDisappearEnd calls Appear again once the hide animation ends.
			if (false == _canChangeState) return;
			_canChangeState = false;

			_state = TamePetState.Appearing;

			gameObject.SetActive(true);

			_animator.SetTrigger(kIsAppearingTriggerHash);

			_owner.NotifySubscribersOnAppear(_appearDuration);
		}

		public override void Disappear()
		{
			if (TamePetState.Disappearing == _state) _nextState = TamePetState.Disappearing;
			if (TamePetState.Out == _state || TamePetState.Disappearing == _state) return;

			_nextState = TamePetState.Disappearing;

			if (false == _canChangeState) return;
			_canChangeState = false;

			_state = TamePetState.Disappearing;

			CancelBlink();

			_pupil.Stop();

			_animator.SetTrigger(kIsDisappearingTriggerHash);

			_owner.NotifySubscribersOnDisappear(_disappearDuration);
		}

#region Events

#region Legacy

		/// <summary>
		/// Private and never called here, so it is reached only by name, as Unity animation events
		/// are; renaming it breaks that link. It unlocks transitions and marks the pet In, then
		/// either settles into idle pupil, talk trigger and blinking, or starts hiding at once if
		/// Disappear was requested meanwhile.
		/// </summary>
		private void AnimEvent_OnAppearEnd()
		{
			_canChangeState = true;

			_state = TamePetState.In;

			switch (_nextState)
			{
				case TamePetState.Appearing:
					_nextState = _state;

					_pupil.Idle();

					_animator.SetTrigger(kIsTalkingTriggerHash);

					ScheduleBlink();

					break;
				case TamePetState.Disappearing:
					Disappear();
					break;
			}
		}

		private void AnimEvent_OnDisappearEnd()
		{
			_canChangeState = true;

			_state = TamePetState.Out;

			switch (_nextState)
			{
				case TamePetState.Appearing:
					Appear();
					break;
				case TamePetState.Disappearing:
					_nextState = _state;

					// Settled out: the Animator is reset before deactivation, and deactivating
					// also stops any coroutine still running on this object.
					SetDefaultAnimatorState();

					gameObject.SetActive(false);

					break;
			}
		}

		private void AnimEvent_Talk()
		{
			_talkPlayer.Play();
		}

#endregion

#endregion

#region Blink

		private void ScheduleBlink()
		{
			_blinkCoroutine = StartCoroutine(BlinkCoroutine());
		}

		private void CancelBlink()
		{
			this.StopCoroutineSafe(ref _blinkCoroutine);
		}

		private IEnumerator BlinkCoroutine()
		{
			while (true)
			{
				// Each wait draws a fresh delay from _blinkDelayRange, whose default bounds are 40
				// and 50; the loop never ends on its own.
				yield return new WaitForSeconds(_blinkDelayRange.Random());

				_animator.SetTrigger(kIsBlinkingTriggerHash);
			}
		}

#endregion

		private void SetDefaultAnimatorState()
		{
			if (false == _animator.isInitialized) return;

			AnimatorUtility.PlayDefaults(_animator, kDefaultStateHash);
		}
	}
}
