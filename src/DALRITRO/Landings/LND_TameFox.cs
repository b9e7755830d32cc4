/*
 * Runs a fox pet through Out, Appearing, In and Disappearing. While an appear or hide animation
 * plays, _canChangeState is false and requests only set _nextState; AnimEvent_AppearEnd and
 * AnimEvent_DisappearEnd act on it by settling or starting the reverse transition. When fully in,
 * its kickables are unlocked and the manager plays a greeting for the biome read at Init, and
 * hiding stops dialogue and relocks them. Songs chain through the talk-end event, each setting
 * another song trigger.
 */
using DALRITRO.Bridges;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// <see cref="LND_TameFox"/>
	/// </summary>
	public class LND_TameFox : LND_TamePetBase
	{
		public sealed override TamePetState state => _state;

		[SerializeField] private Animator _animator;

		/// <summary>
		/// This instance array reads static hashes declared below. Static initializers run first,
		/// so the entries are real hashes when any instance is built.
		/// </summary>
		private readonly int[] kSongs = new int[]
			{ kIsSong1TriggerHash, kIsSong2TriggerHash, kIsSong3TriggerHash, };

		[Header("Animation")]
		[SerializeField] private float _appearDuration = 1f;
		[SerializeField] private float _disappearDuration = 1f;

		[Header("Dialogue")]
		[SerializeField] private Speaker _speaker;
		[SerializeField] private BiomeDialogueContainer _dialogueContainer;

		[Header("Kickables")]
		[SerializeField] private KickableMaster[] _kickables;

		private bool _isInited;
		private bool _canChangeState;

		private TamePetState _state;
		private TamePetState _nextState;

		private LND_TamePetOwnerBase _owner;
		private LND_TamePetManager _manager;

		private BaseDialogue[] _greetings;

		private static readonly int kDefaultStateHash = Animator.StringToHash("DEFAULT");
		private static readonly int kIsAppearingTriggerHash = Animator.StringToHash("IsAppearing");
		private static readonly int kIsDisappearingTriggerHash = Animator.StringToHash("IsDisappearing");
		private static readonly int kIsSong1TriggerHash = Animator.StringToHash("IsSong1");
		private static readonly int kIsSong2TriggerHash = Animator.StringToHash("IsSong2");
		private static readonly int kIsSong3TriggerHash = Animator.StringToHash("IsSong3");

#region Core

		public void Init(LND_TamePetOwnerBase owner, LND_TamePetManager manager, BaseFlectiveSpeechBubble speechBubble)
		{
			if (_isInited) return;

			_isInited = true;

			_canChangeState = true;

			_state = TamePetState.Out;
			_nextState = TamePetState.Out;

			_owner = owner;
			_manager = manager;

			manager.AddSpeaker(_speaker);

			_speaker.speechBubble = speechBubble;

			// _greetings is fetched once, for the biome current at Init.
			CaptureGreetings();

			InitKickables();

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

			// Starts on a song trigger directly with no greeting; only the animated appear plays a
			// greeting.
			_animator.SetTrigger(kSongs.Random());
		}

		public override void DisappearInstantly()
		{
			_canChangeState = true;

			_state = _nextState = TamePetState.Out;

			SetDefaultAnimatorState();

			gameObject.SetActive(false);

			LockKickables();
		}

		public override void Appear()
		{
			// Repeating Appear mid-appear turns a queued Disappear back into Appearing. For
			// example, Appear, Disappear, Appear within one show animation ends In, with kickables
			// unlocked and a greeting played.
			if (TamePetState.Appearing == _state) _nextState = TamePetState.Appearing;

			if (TamePetState.In == _state || TamePetState.Appearing == _state) return;

			_nextState = TamePetState.Appearing;

			// From Disappearing the lock is held, so the request waits for AnimEvent_DisappearEnd,
			// which calls Appear again.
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

			_animator.SetTrigger(kIsDisappearingTriggerHash);

			_owner.NotifySubscribersOnDisappear(_disappearDuration);

			// Dialogue stops and kickables lock as soon as hiding starts, so nothing can be kicked
			// during the hide animation.
			_manager.StopDialogue();

			LockKickables();
		}

#endregion

#region Events

		/// <summary>
		/// Private and never called here, so it is reached by name, as Unity animation events are;
		/// renaming any AnimEvent_ method breaks that link.
		/// </summary>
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

		private void AnimEvent_TalkEnd()
		{
			// Each time the talk-end event fires, a new trigger from kSongs.Random() is set, so
			// songs keep chaining while the pet is shown.
			_animator.SetTrigger(kSongs.Random());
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
