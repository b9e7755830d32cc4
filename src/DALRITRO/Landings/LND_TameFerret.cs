/*
 * Runs a ferret pet through Out, Appearing, In and Disappearing. While an animation runs,
 * _canChangeState is false and requests only update _nextState; AnimEvent_AppearEnd and
 * AnimEvent_DisappearEnd then settle or reverse. Once in, the ferret unlocks its kickables and
 * asks the manager to play a greeting for the biome read at Init, and leaving stops dialogue and
 * locks them again. Idle variety is chained from idle-end events, which hand candidate triggers
 * and a random delay to the hash helper; the helper is stopped before each transition.
 */
using DALRITRO.Bridges;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// <see cref="LND_TameFerret"/>
	/// </summary>
	public class LND_TameFerret : LND_TamePetBase
	{
		public sealed override TamePetState state => _state;

		[SerializeField] private Animator _animator;

		[Header("Animation")]
		[SerializeField] private float _appearDuration = 1f;
		[SerializeField] private float _disappearDuration = 1f;
		[SerializeField] private FloatRange _nextAnimationDelayRange = new FloatRange(3f, 5f);

		[Header("Dialogue")]
		[SerializeField] private Speaker _speaker;
		[SerializeField] private BiomeDialogueContainer _dialogueContainer;

		[Header("Kickables")]
		[SerializeField] private KickableMaster[] _kickables;

		private bool _isInited;
		private bool _canChangeState;

		private TamePetState _state;
		private TamePetState _nextState;

		private LND_HashHelper _hashHelper;

		private LND_TamePetOwnerBase _owner;
		private LND_TamePetManager _manager;

		private BaseDialogue[] _greetings;

		/// <summary>
		/// These instance arrays read static hashes declared further down. Static initializers run
		/// before any instance exists, so the values are already set.
		/// </summary>
		private readonly int[] kFrontTriggers = new int[]
		{
			kIsLookingDownTriggerHash,
			kIsLookingRightTriggerHash,
			kIsLookingLeftTriggerHash,
			kIsTailingTriggerHash,
		};

		private readonly int[] kDownTriggers = new int[]
		{
			kIsIdlingTriggerHash,
			kIsLookingRightTriggerHash,
			kIsLookingLeftTriggerHash,
		};

		private static readonly int kDefaultStateHash = Animator.StringToHash("DEFAULT");
		private static readonly int kFrontIdleStateHash = Animator.StringToHash("FrontIdle");
		private static readonly int kIsAppearingTriggerHash = Animator.StringToHash("IsAppearing");
		private static readonly int kIsDisappearingTriggerHash = Animator.StringToHash("IsDisappearing");
		private static readonly int kIsIdlingTriggerHash = Animator.StringToHash("IsIdling");
		private static readonly int kIsTailingTriggerHash = Animator.StringToHash("IsTailing");
		private static readonly int kIsLookingDownTriggerHash = Animator.StringToHash("IsLookingDown");
		private static readonly int kIsLookingRightTriggerHash = Animator.StringToHash("IsLookingRight");
		private static readonly int kIsLookingLeftTriggerHash = Animator.StringToHash("IsLookingLeft");

#region Core

		/// <summary>
		/// Stops the hash helper whenever the object is disabled, including the deactivation at the
		/// end of a hide or an instant hide.
		/// </summary>
		protected void OnDisable()
		{
			_hashHelper.StopSafe();
		}

		public void Init(LND_TamePetOwnerBase owner, LND_TamePetManager manager, BaseFlectiveSpeechBubble speechBubble)
		{
			if (_isInited) return;

			_isInited = true;

			_canChangeState = true;

			_state = TamePetState.Out;
			_nextState = TamePetState.Out;

			_hashHelper = new LND_HashHelper(this, _animator.SetTrigger);

			_owner = owner;
			_manager = manager;

			// Speaker registration and greeting capture happen once, and the biome is read only
			// here, so a later biome change does not refresh _greetings.
			manager.AddSpeaker(_speaker);

			_speaker.speechBubble = speechBubble;

			CaptureGreetings();

			InitKickables();

			// Kickables start locked and are unlocked only when the pet is fully in.
			LockKickables();
		}

#endregion

#region Appearing

		public override void AppearInstantly()
		{
			_canChangeState = true;

			_state = _nextState = TamePetState.In;

			UnlockKickables();

			gameObject.SetActive(true);

			// Jumps straight to the FrontIdle state instead of playing the appear clip, and unlike
			// the animated path it plays no greeting.
			_animator.Play(kFrontIdleStateHash);
		}

		public override void DisappearInstantly()
		{
			_canChangeState = true;

			_state = _nextState = TamePetState.Out;

			_hashHelper.Stop();

			LockKickables();

			SetDefaultAnimatorState();

			gameObject.SetActive(false);
		}

		public override void Appear()
		{
			// Calling Appear again mid-appear cancels a queued Disappear. A call made during a
			// hide only queues Appear, which AnimEvent_DisappearEnd replays.
			if (TamePetState.Appearing == _state) _nextState = TamePetState.Appearing;
			if (TamePetState.In == _state || TamePetState.Appearing == _state) return;

			_nextState = TamePetState.Appearing;

			if (false == _canChangeState) return;
			_canChangeState = false;

			_state = TamePetState.Appearing;

			gameObject.SetActive(true);

			// Stopped before the appear trigger, so no idle trigger queued from an earlier visit
			// is applied during the appear.
			_hashHelper.Stop();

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

			_hashHelper.Stop();

			_animator.SetTrigger(kIsDisappearingTriggerHash);

			_owner.NotifySubscribersOnDisappear(_disappearDuration);

			_manager.StopDialogue();

			LockKickables();
		}

#endregion

#region Events

		/// <summary>
		/// Private and never called here, so it is reached by name, as Unity animation events are;
		/// renaming any AnimEvent_ method breaks that link. Each idle-end handler draws a delay
		/// from _nextAnimationDelayRange (default 3 to 5) and passes the follow-up triggers: front
		/// idle can go down, right, left or tail, down goes back to idle or sideways, and side
		/// views return to idle.
		/// </summary>
		private void AnimEvent_FrontIdleEnd()
		{
			float delay = _nextAnimationDelayRange.Random();

			_hashHelper.ApplyHash(kFrontTriggers, delay);
		}

		private void AnimEvent_DownIdleEnd()
		{
			float delay = _nextAnimationDelayRange.Random();

			_hashHelper.ApplyHash(kDownTriggers, delay);
		}

		private void AnimEvent_RightIdleEnd()
		{
			float delay = _nextAnimationDelayRange.Random();

			_hashHelper.ApplyHash(kIsIdlingTriggerHash, delay);
		}

		private void AnimEvent_LeftIdleEnd()
		{
			float delay = _nextAnimationDelayRange.Random();

			_hashHelper.ApplyHash(kIsIdlingTriggerHash, delay);
		}

		private void AnimEvent_AppearEnd()
		{
			_canChangeState = true;

			_state = TamePetState.In;

			switch (_nextState)
			{
				case TamePetState.Appearing:
					_nextState = _state;

					UnlockKickables();

					PlayRandomDialogue();

					break;
				case TamePetState.Disappearing:
					// State is In and the lock is free, so this starts the hide immediately.
					Disappear();
					break;
			}
		}

		private void AnimEvent_DisappearEnd()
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

					SetDefaultAnimatorState();

					gameObject.SetActive(false);

					break;
			}
		}

#endregion

		private void SetDefaultAnimatorState()
		{
			if (false == _animator.isInitialized) return;

			AnimatorUtility.PlayDefaults(_animator, kDefaultStateHash);
		}

#region Dialogue

		private void CaptureGreetings()
		{
			BiomeName biomeName = BiomeManager.I.biomeName;

			_dialogueContainer.TryGet(biomeName, ref _greetings);
		}

		private void PlayRandomDialogue()
		{
			BaseDialogue dialogue = _greetings.Random();

			_manager.PlayDialogue(dialogue);
		}

#endregion

#region Kickables

		private void InitKickables()
		{
			for (int i = 0, length = _kickables.Length; i < length; i++)
			{
				_kickables[i].Init();
			}
		}

		private void LockKickables()
		{
			for (int i = 0, length = _kickables.Length; i < length; i++)
			{
				_kickables[i].Lock();
			}
		}

		private void UnlockKickables()
		{
			for (int i = 0, length = _kickables.Length; i < length; i++)
			{
				_kickables[i].Unlock();
			}
		}

#endregion
	}
}
