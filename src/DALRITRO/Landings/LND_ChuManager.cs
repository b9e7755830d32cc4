/*
 * Drives the Chu character. It starts pulls through LND_ChuPullManager, locks kicking during a
 * pull, and relays pull start and end as static events that LND_CarManager handles. Every pose
 * change first completes any running pull and reports it as interrupted; a pull ended by its
 * animation event reports no interruption. The talk variants add one-shot onReadyToTalk handlers,
 * which mark the optional PhraseAwait ready when the animation signals. Init subscribes once, and
 * OnDestroy unsubscribes.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	public abstract class LND_ChuManager : MonoBehaviour
	{
		public delegate void OnArrivalPullEnd();

		public delegate void OnRegularPullStart();

		/// <summary>
		/// interrapted is true when CompletePull cut the pull short, and false when the pull
		/// animation finished.
		/// </summary>
		public delegate void OnRegularPullEnd(bool interrapted);

		public static event OnArrivalPullEnd onArrivalPullEnd;

		public static event OnRegularPullStart onRegularPullStart;

		public static event OnRegularPullEnd onRegularPullEnd;

		[Header("Common")]
		[SerializeField]
		protected FloatVariable _walkSpeed;

		[SerializeField]
		[Optional]
		protected PhraseAwait _turnAwait;

		[SerializeField]
		protected Animator _animator;

		[SerializeField]
		protected LND_ChuMainAnimationController _animControl;

		[SerializeField]
		protected LND_ChuPullManager _pullManager;

		[SerializeField]
		protected Transform _movableRoot;

		[SerializeField]
		protected Transform _talkPoint;

		[SerializeField]
		private KickableMaster _kickable;

		private bool _isInited;

		/// <summary>
		/// True from Pull until CompletePull or the end of the regular pull animation. Both check
		/// it, so each pull raises only one end event.
		/// </summary>
		private bool _isPulling;

		protected void OnDestroy()
		{
			Unsubscribe();
		}

		public void Init()
		{
			if(_isInited)
			{
				return;
			}

			_isInited = true;
			Subscribe();
		}

		protected void Flip()
		{
			_movableRoot.FlipX();
		}

		protected void Replace(Transform point)
		{
			_movableRoot.localPosition = point.localPosition;
		}

		/// <summary>
		/// A Pull call while a pull is running is ignored.
		/// </summary>
		public void Pull()
		{
			if(_isPulling)
			{
				return;	
			}
			
			_isPulling = true;
			// The pull manager is initialised on each pull, so it picks the ghost or common
			// strategy from the current car name.
			_pullManager.Init(_animator, _movableRoot);
			_pullManager.Pull();
			_kickable.Lock();
			RaiseRegularPullStartEvent();
		}
			
		private void CompletePull()
		{
			if(!_isPulling)
			{
				return;	
			}
			_isPulling = false;

			_pullManager.ForceComplete();
			_kickable.Unlock(); 
			// Reports the pull as interrupted.
			RaiseRegularPullEndEvent(true);
		}

		public void Idle()
		{
			CompletePull();
			_animator.SetTrigger(LND_ChuAnimatorHash.IsIdlingMainTrigger);
		}

		public void LookToLeft()
		{
			CompletePull();
			Replace(_talkPoint);
			Flip();

			_animator.SetTrigger(LND_ChuAnimatorHash.IsLookingIdleMainTrigger);
		}

		public void TurnToInterlocutor(Transform interlocutor, bool startTalking = false)
		{ 
			CompletePull();
			if(startTalking)
			{
				_animControl.onReadyToTalk += OnTurnToInterlocutorComplete;
			}

			// Facing away from the interlocutor plays the turn; facing toward it plays the look.
			// Example: interlocutor on the right and root looking left gives IsTurningMain.
			var isInterlocutorOnRight = _movableRoot.position.x < interlocutor.position.x;
			var isLookingLeft = _movableRoot.IsLookingLeft();
			if(isInterlocutorOnRight)
			{
				_animator.SetTrigger(isLookingLeft ? 
					LND_ChuAnimatorHash.IsTurningMainTrigger : 
					LND_ChuAnimatorHash.IsLookingMainTrigger);
			}
			else
			{
				_animator.SetTrigger(isLookingLeft ? 
					LND_ChuAnimatorHash.IsLookingMainTrigger : 
					LND_ChuAnimatorHash.IsTurningMainTrigger);
			}
		}

		private void OnTurnToInterlocutorComplete()
		{
			// The handler removes itself first, so it runs once per subscription.
			_animControl.onReadyToTalk -= OnTurnToInterlocutorComplete;
			if(null != _turnAwait)
			{
				_turnAwait.MarkAsReady();
			}
		}

		public void TurnToLeft()
		{
			CompletePull();
			var isLookingLeft = _movableRoot.IsLookingLeft();
			// A root already looking left plays the look; otherwise it plays the turn.
			_animator.SetTrigger(isLookingLeft ? 
				LND_ChuAnimatorHash.IsLookingMainTrigger : 
				LND_ChuAnimatorHash.IsTurningMainTrigger);
		}
		
		public void TurnToLeftAndTalk()
		{
			CompletePull();
			_animControl.onReadyToTalk += TurnToLeftAndTalkComplete;
			
			var isLookingLeft = _movableRoot.IsLookingLeft();
			_animator.SetTrigger(isLookingLeft ? 
				LND_ChuAnimatorHash.IsLookingMainTrigger : 
				LND_ChuAnimatorHash.IsTurningMainTrigger);
		}

		private void TurnToLeftAndTalkComplete()
		{
			_animControl.onReadyToTalk -= TurnToLeftAndTalkComplete;
			if(null != _turnAwait)
			{
				_turnAwait.MarkAsReady();
			}
		}
		
		public void TurnToLeftLookAndTalk()
		{
			CompletePull();
			_animControl.onReadyToTalk += TurnToLeftLookAndTalkComplete;
			
			// Always plays the turn; the flip and the look follow when the animation signals it is
			// ready.
			_animator.SetTrigger(LND_ChuAnimatorHash.IsTurningMainTrigger);
		}

		private void TurnToLeftLookAndTalkComplete()
		{
			_animControl.onReadyToTalk -= TurnToLeftLookAndTalkComplete;
			// The root is flipped after the turn animation, so the look plays in the new facing.
			Flip();
			_animator.SetTrigger(LND_ChuAnimatorHash.IsLookingMainTrigger);
			if(null != _turnAwait)
			{
				_turnAwait.MarkAsReady();
			}
		}

		public void TurnToRightAndLook()
		{
			CompletePull();
			_animator.SetTrigger(LND_ChuAnimatorHash.IsLookingMainTrigger);
		}

		public void TurnToRight()
		{
			CompletePull();
			_animator.SetTrigger(LND_ChuAnimatorHash.IsIdlingTrigger);
		}

		public void TurnFromLookToIdle()
		{
			CompletePull();
			_animator.SetTrigger(LND_ChuAnimatorHash.IsIdlingTrigger);
		}

		private void OnCarBroken()
		{
			// When the pull ended by its animation, _isPulling is already false. The onBroken that
			// LND_CarManager then raises does nothing here.
			CompletePull();
		}

		private void OnRegularPullAnimationEnd()
		{
			if(!_isPulling)
			{
				return;
			}

			_isPulling = false;
			_kickable.Unlock();
			RaiseRegularPullEndEvent(false);
		}

		private void OnArrivalPullAnimationEnd()
		{
			// Not tied to _isPulling, so every arrival animation end is relayed.
			RaiseArrivalPullEndEvent();
		}

		private void Subscribe()
		{
			LND_CarManager.onBroken += OnCarBroken;
			_animControl.onArrivalPullAnimEnd += OnArrivalPullAnimationEnd;
			_animControl.onRegularPullAnimEnd += OnRegularPullAnimationEnd;
		}

		private void Unsubscribe()
		{
			LND_CarManager.onBroken -= OnCarBroken;
			// The component reference may already be destroyed during teardown.
			if(null != _animControl)
			{
				_animControl.onArrivalPullAnimEnd -= OnArrivalPullAnimationEnd;
				_animControl.onRegularPullAnimEnd -= OnRegularPullAnimationEnd;
				_animControl.onReadyToTalk -= TurnToLeftAndTalkComplete;
				_animControl.onReadyToTalk -= TurnToLeftLookAndTalkComplete;
			}
		}

		private void RaiseArrivalPullEndEvent()
		{
			// A static event with no subscribers is null, so each raise is checked first.
			if(null != onArrivalPullEnd)
			{
				onArrivalPullEnd();
			}
		}

		private void RaiseRegularPullStartEvent()
		{
			if(null != onRegularPullStart)
			{
				onRegularPullStart();
			}
		}
		
		private void RaiseRegularPullEndEvent(bool interrapted)
		{
			if(null != onRegularPullEnd)
			{
				onRegularPullEnd(interrapted);
			}
		}
	}
}
