/*
 * Drives a crow character through its Animator: public calls (eating, flying off, being kicked)
 * set triggers, and animation events call back into the private AnimEvent_ methods. In playful
 * mode, each idle-end event hands that side's trigger list and a random delay to LND_HashHelper,
 * and _currentIdle keeps the same idle from scheduling twice in a row. A direct trigger or a talk
 * callback clears _currentIdle and stops the pending schedule. The fly events reparent the crow
 * under _nonKickableRoot and tween it to a target point at constant speed, then deactivate it.
 * Init must run first, since it caches the transform and creates the helper.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class WFL_Crow : MonoBehaviour
	{
		/// <summary>
		/// Calling Init again reuses the existing helper and only stops its pending work. With
		/// isPlayful, the idle cycle starts from the right idle; the guard there passes because
		/// _currentIdle was just reset to None.
		/// </summary>
		public void Init(bool isPlayful)
		{
			this._isPlayful = isPlayful;
			this._currentIdle = WFL_Crow.Idle.None;
			this._transform = base.transform;
			// Keeps the speech bubble in place under the non-kickable root; the fly events later
			// move it back under the crow so it travels with it.
			this._speechBubbleOwner.SetParent(this._nonKickableRoot, true);
			this._speaker.SetTalkListener(new Action(this.OnTalk));
			this.InitTriggerHelper();
			if (isPlayful)
			{
				this.AnimEvent_RightIdleEnd();
			}
		}

		private void InitTriggerHelper()
		{
			if (this._triggerHelper == null)
			{
				// Scheduled triggers come back through OnAnimatorSetTrigger, so they clear the
				// idle state the same way direct calls do.
				this._triggerHelper = new LND_HashHelper(this, new LND_HashHelper.OnApply(this.OnAnimatorSetTrigger));
				return;
			}
			this._triggerHelper.Stop();
		}

		public void Disable()
		{
			base.gameObject.SetActive(false);
		}

		public void EatBlueberries()
		{
			this.OnAnimatorSetTrigger(WFL_Crow.kIsEatingTriggerHash);
		}

		public void FlyAway()
		{
			this.OnAnimatorSetTrigger(WFL_Crow.kIsEscapingLeftTriggerHash);
		}

		public void FlyToRace()
		{
			this.OnAnimatorSetTrigger(WFL_Crow.kIsEscapingRightTriggerHash);
		}

		/// <summary>
		/// Talk animation stays off until AnimEvent_WingbeatShortEnd turns it back on.
		/// </summary>
		public void OnKickEvent()
		{
			if (this._isPlayful && base.gameObject.activeSelf)
			{
				this._speaker.canPlayTalkAnimation = false;
				this._talkPlayer.Play();
				this.OnAnimatorSetTrigger(WFL_Crow.kIsWingBeatingShortTriggerHash);
			}
		}

		private float GetDuration(Vector2 targetPos)
		{
			// Gives a constant fly speed whatever the distance. For example, 1.9 units at the
			// default 0.95 speed gives a 2-second tween.
			return Vector2.Distance(this._transform.position, targetPos) / this._flySpeed;
		}

		private void OnAnimatorSetTrigger(int hash)
		{
			// Resetting to None lets the next idle-end event of any side, even the same one,
			// schedule again.
			this._currentIdle = WFL_Crow.Idle.None;
			this._triggerHelper.Stop();
			this._animator.SetTrigger(hash);
		}

		private void OnTalk()
		{
			this._currentIdle = WFL_Crow.Idle.None;
			this._triggerHelper.Stop();
		}

		private void AnimEvent_EatStart()
		{
			this._eatParticles.Play(false);
			this._eatSource.Play();
		}

		private void AnimEvent_EatEnd()
		{
			// Eating reports readiness here; flying away reports it only after its tween finishes.
			this._phraseAwait.MarkAsReady();
		}

		private void AnimEvent_FlyAway()
		{
			this._transform.SetParent(this._nonKickableRoot);
			this._speechBubbleOwner.SetParent(this._transform, true);
			// Only x and y are kept, so the tween moves the crow to z = 0.
			Vector2 vector = this._flyAwayPoint.position;
			float duration = this.GetDuration(vector);
			this._transform.DOMove(vector, duration, false).SetEase(this._flyEase).OnComplete(delegate
			{
				base.gameObject.SetActive(false);
				this._phraseAwait.MarkAsReady();
			});
		}

		private void AnimEvent_FlyToRace()
		{
			this._transform.SetParent(this._nonKickableRoot);
			this._speechBubbleOwner.SetParent(this._transform, true);
			Vector2 vector = this._flyToRacePoint.position;
			float duration = this.GetDuration(vector);
			// Unlike flying away, this path does not mark the PhraseAwait ready.
			this._transform.DOMove(vector, duration, false).SetEase(this._flyEase).OnComplete(delegate
			{
				base.gameObject.SetActive(false);
			});
		}

		private void AnimEvent_RightIdleEnd()
		{
			if (!this._isPlayful)
			{
				return;
			}
			// Repeated end events from the same idle are ignored while a follow-up is already
			// scheduled for it.
			if (WFL_Crow.Idle.Right == this._currentIdle)
			{
				return;
			}
			this._currentIdle = WFL_Crow.Idle.Right;
			// With the default 5–8 range, a draw such as 6.2 delays one of the five right-idle
			// triggers by 6.2.
			float delay = this._rightIdleEndDelayRange.Random();
			this._triggerHelper.ApplyHash(this.kRightTriggers, delay);
		}

		private void AnimEvent_LeftIdleEnd()
		{
			if (!this._isPlayful)
			{
				return;
			}
			if (WFL_Crow.Idle.Left == this._currentIdle)
			{
				return;
			}
			this._currentIdle = WFL_Crow.Idle.Left;
			float delay = this._leftIdleEndDelayRange.Random();
			this._triggerHelper.ApplyHash(this.kLeftTriggers, delay);
		}

		private void AnimEvent_FrontIdleEnd()
		{
			if (!this._isPlayful)
			{
				return;
			}
			if (WFL_Crow.Idle.Front == this._currentIdle)
			{
				return;
			}
			this._currentIdle = WFL_Crow.Idle.Front;
			float delay = this._frontIdleEndDelayRange.Random();
			this._triggerHelper.ApplyHash(this.kFrontTriggers, delay);
		}

		private void AnimEvent_Wingbeat()
		{
			this._wingbeatPlayer.Play();
		}

		private void AnimEvent_WingbeatShortEnd()
		{
			// Undoes the block set in OnKickEvent once the short wingbeat ends.
			this._speaker.canPlayTalkAnimation = true;
		}

		private bool _isPlayful;

		private WFL_Crow.Idle _currentIdle;

		/// <summary>
		/// Per-side trigger lists, each passed to the helper by the matching idle-end event.
		/// </summary>
		private readonly int[] kRightTriggers = new int[]
		{
			WFL_Crow.kIsBlinkingTriggerHash,
			WFL_Crow.kIsSteppingTriggerHash,
			WFL_Crow.kIsWingBeatingTriggerHash,
			WFL_Crow.kIsTurningLeftTriggerHash,
			WFL_Crow.kIsTurningFrontTriggerHash
		};

		private readonly int[] kLeftTriggers = new int[]
		{
			WFL_Crow.kIsBlinkingTriggerHash,
			WFL_Crow.kIsTurningRightTriggerHash,
			WFL_Crow.kIsSittingTriggerHash
		};

		private readonly int[] kFrontTriggers = new int[]
		{
			WFL_Crow.kIsBlinkingTriggerHash,
			WFL_Crow.kIsTurningRightTriggerHash
		};

		private LND_HashHelper _triggerHelper;

		/// <summary>
		/// Delay ranges for the idle-end events: by default the right idle waits 5–8, left and
		/// front 3–5.
		/// </summary>
		[Header("Next state delay")]
		[SerializeField]
		private FloatRange _rightIdleEndDelayRange = new FloatRange(5f, 8f);

		[SerializeField]
		private FloatRange _leftIdleEndDelayRange = new FloatRange(3f, 5f);

		[SerializeField]
		private FloatRange _frontIdleEndDelayRange = new FloatRange(3f, 5f);

		private static readonly int kIsEscapingLeftTriggerHash = Animator.StringToHash("IsEscapingLeft");

		private static readonly int kIsEscapingRightTriggerHash = Animator.StringToHash("IsEscapingRight");

		private static readonly int kIsBlinkingTriggerHash = Animator.StringToHash("IsBlinking");

		private static readonly int kIsEatingTriggerHash = Animator.StringToHash("IsEating");

		private static readonly int kIsWingBeatingTriggerHash = Animator.StringToHash("IsWingBeating");

		private static readonly int kIsWingBeatingShortTriggerHash = Animator.StringToHash("IsWingBeatingShort");

		private static readonly int kIsSittingTriggerHash = Animator.StringToHash("IsSitting");

		private static readonly int kIsSteppingTriggerHash = Animator.StringToHash("IsStepping");

		private static readonly int kIsTurningLeftTriggerHash = Animator.StringToHash("IsTurningLeft");

		private static readonly int kIsTurningRightTriggerHash = Animator.StringToHash("IsTurningRight");

		private static readonly int kIsTurningFrontTriggerHash = Animator.StringToHash("IsTurningFront");

		private Transform _transform;

		[SerializeField]
		private Animator _animator;

		[SerializeField]
		private WFL_CrowSpeaker _speaker;

		[SerializeField]
		private Transform _speechBubbleOwner;

		[SerializeField]
		private Transform _nonKickableRoot;

		[SerializeField]
		private ParticleSystem _eatParticles;

		[SerializeField]
		private PhraseAwait _phraseAwait;

		[SerializeField]
		private Transform _flyAwayPoint;

		[SerializeField]
		private Transform _flyToRacePoint;

		[Header("Fly")]
		[SerializeField]
		private float _flySpeed = 0.95f;

		[SerializeField]
		private Ease _flyEase = Ease.InSine;

		[Header("Audio")]
		[SerializeField]
		private AudioSource _eatSource;

		[SerializeField]
		private BaseAudioClipPlayer _talkPlayer;

		[SerializeField]
		private BaseAudioClipPlayer _wingbeatPlayer;

		/// <summary>
		/// Records which idle last scheduled a follow-up; None means any idle-end event is
		/// accepted.
		/// </summary>
		private enum Idle
		{
			None,
			Right,
			Left,
			Front
		}
	}
}
