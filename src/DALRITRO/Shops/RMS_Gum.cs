/*
 * Drives a collectible gum through three stages, reading and writing the current stage in the
 * active save slot's shop data so progress persists. Init must run first: it captures that data
 * and the gum manager, then shows or hides the object to match the stored stage. Each OnTrigger
 * call advances one stage. The first call makes the gum jump from the bowl to the bar, and the
 * next collects it, adds to the manager's count and runs the caller's callback.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace DALRITRO.Shops
{
	public class RMS_Gum : MonoBehaviour
	{
		#region Inner Types

		public enum State
		{
			InBowl,
			OnBar,
			Received
		}

		#endregion

		#region Static Fields

		private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
		private static readonly int kJumpStateHash = Animator.StringToHash("Jump");

		#endregion

		#region Vars - Private - Editor-set

		[SerializeField]
		private Animator _animator = default;
		[SerializeField]
		private ParticleSystem _splash = default;
		[SerializeField]
		private GameObject _body = default;
		[SerializeField]
		private AudioSource _receiveAudio = default;

		#endregion

		#region Vars - Private

		private bool _isJumping;

		private GumDataManager _gumDataManager;

		private SlotBiomeData.PersistentBiomeData.RM.Shop _shopStorage;

		#endregion

		#region Properties

		/// <summary>
		/// Read straight from save data, so it is only valid after Init.
		/// </summary>
		public State state => _shopStorage.gumState;

		#endregion

		#region Methods - Init

		public void Init()
		{
			CaptureSaveData();
			CaptureGumDataManager();

			switch ( _shopStorage.gumState )
			{
				case State.InBowl:
					SetInBowlState();
					break;
				case State.OnBar:
					SetOnBarState();
					break;
				case State.Received:
				// Received and any unknown value both hide the whole object.
				default:
					Disable();
					break;
			}
		}

		private void CaptureSaveData()
		{
			SaveSlot saveSlot = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot;

			_shopStorage = saveSlot.persistentBiomeData.rm.shop;
		}

		private void CaptureGumDataManager()
		{
			_gumDataManager = GumDataManager.I;
		}

		#endregion

		#region Methods - States

		private void Disable()
		{
			gameObject.SetActive( false );
		}

		private void SetInBowlState()
		{
			gameObject.SetActive( true );
		}

		private void SetOnBarState()
		{
			gameObject.SetActive( true );
			_animator.Play( kIdleStateHash );
		}

		#endregion

		#region Methods - Runtime

		private void Jump()
		{
			_isJumping = true;
			_animator.Play( kJumpStateHash );
			// The stage is saved as OnBar as soon as the jump starts, so re-initialising mid-jump
			// shows the gum on the bar in Idle.
			_shopStorage.gumState = State.OnBar;
		}

		private void Receive()
		{
			_receiveAudio.Play();
			_splash.Play( false );
			// Only the body is hidden here, so the splash and audio can still play; the object
			// itself is deactivated by the next Init.
			_body.SetActive( false );
			_shopStorage.gumState = State.Received;

			_gumDataManager.count++;
		}

		public void OnTrigger( Action onReceive )
		{
			if ( _isJumping )
			{
				return;
			}

			// Received has no case, so later triggers do nothing.
			switch ( _shopStorage.gumState )
			{
				case State.InBowl:
					Jump();
					break;
				case State.OnBar:
					Receive();
					DelegateUtility.InvokeSafe( onReceive );
					break;
			}
		}

		#endregion

		#region Methods - AnimEvents

		private void AnimEvent_JumpEnd()
		{
			// This is the only place the jump flag is cleared; until it runs, OnTrigger returns
			// early.
			_isJumping = false;
		}

		#endregion
	}
}
