/*
 * Drives a collectible gum through being revealed, advanced by kicks, sliding, resting on the
 * ground and being picked up. Each state is written into the active save slot's landing data, so
 * the object resumes after a reload. Init has to run first because it caches that storage and the
 * gum counter that the other methods use. Show and Hide toggle visibility until the gum has landed
 * or been taken. OnKickEvent steps Shown to Step1 to Step2 to Sliding, an animation event ends the
 * slide, and OnReceive (allowed only on the ground) plays effects and increments the counter.
 */
#region

using DALRITRO.Utilities;
using UnityEngine;
using Animator = UnityEngine.Animator;

#endregion

namespace DALRITRO.Landings
{
	public class STL_Gum : MonoBehaviour, LND_IGum
	{
		public enum State
		{
			Hidden,
			Shown,
			Step1,
			Step2,
			Sliding,
			OnGround,
			Received
		}


		[SerializeField] private Animator _animator;
		[SerializeField] private Collider2D _trigger;

		[SerializeField] private ParticleSystem _splash;

		[SerializeField] private GameObject _body;

		[SerializeField] private AudioSource _receiveAudio;


		private static readonly int kRevealStateHash = Animator.StringToHash("Reveal");
		private static readonly int kStep1StateHash = Animator.StringToHash("Step1");
		private static readonly int kStep2StateHash = Animator.StringToHash("Step2");
		private static readonly int kSlideStateHash = Animator.StringToHash("Slide");
		private static readonly int kGroundIdleStateHash = Animator.StringToHash("GroundIdle");

		private GumDataManager _gumDataManager;
		private SlotBiomeData.PersistentBiomeData.ST.Landing _landingStorage;


		public void Init()
		{
			CaptureSaveData();
			CaptureGumDataManager();

			// A saved Sliding state is restored straight to OnGround, so the slide clip and its
			// end event are skipped. Hidden, Shown and Received fall to default and deactivate the
			// object.
			switch (_landingStorage.gumState)
			{
				case State.Sliding:
				case State.OnGround:
					SetOnGroundState();
					break;

				case State.Step1:
					SetStep1State();
					break;

				case State.Step2:
					SetStep2State();
					break;

				default:
					Disable();
					break;
			}
		}

		private void CaptureSaveData()
		{
			SaveSlot activeSlot = SaveManager.I.activeSlot;
			_landingStorage = activeSlot.persistentBiomeData.st.landing;
		}

		private void CaptureGumDataManager()
		{
			_gumDataManager = GumDataManager.I;
		}

		private void Disable()
		{
			gameObject.SetActive(false);
		}

		private void SetOnGroundState()
		{
			gameObject.SetActive(true);
			// The trigger is enabled only in the ground state, here and at slide end; every other
			// Set*State method leaves or turns it off.
			_trigger.enabled = true;

			_animator.Play(kGroundIdleStateHash);

			_landingStorage.gumState = State.OnGround;
		}

		private void SetStep1State()
		{
			gameObject.SetActive(true);
			_trigger.enabled = false;

			_animator.Play(kStep1StateHash);

			_landingStorage.gumState = State.Step1;
		}

		private void SetStep2State()
		{
			gameObject.SetActive(true);
			_trigger.enabled = false;

			_animator.Play(kStep2StateHash);

			_landingStorage.gumState = State.Step2;
		}

		private void SetSlideState()
		{
			_animator.Play(kSlideStateHash);

			_landingStorage.gumState = State.Sliding;
		}

		public void Show()
		{
			// Once the gum has landed or been collected, Show and Hide leave it alone, so a
			// collected gum is not revealed again.
			if (_landingStorage.gumState == State.OnGround || _landingStorage.gumState == State.Received)
			{
				return;
			}

			gameObject.SetActive(true);

			_animator.Play(kRevealStateHash);

			_landingStorage.gumState = State.Shown;
		}

		public void Hide()
		{
			if (_landingStorage.gumState == State.OnGround || _landingStorage.gumState == State.Received)
			{
				return;
			}

			gameObject.SetActive(false);

			_landingStorage.gumState = State.Hidden;
		}

		public void OnReceive()
		{
			// After the first pickup the state becomes Received, so repeated calls return here and
			// the counter is incremented only once.
			if (_landingStorage.gumState != State.OnGround)
			{
				return;
			}

			_trigger.enabled = false;

			_receiveAudio.Play();
			// Passing false plays this particle system without its child systems.
			_splash.Play(false);
			// Only the body is hidden and the object stays active, so the splash and the audio can
			// keep playing.
			_body.SetActive(false);

			_landingStorage.gumState = State.Received;

			_gumDataManager.count++;
		}

		public void OnKickEvent()
		{
			// Kicks in the Hidden, Sliding, OnGround and Received states do nothing.
			switch (_landingStorage.gumState)
			{
				case State.Shown:
				{
					SetStep1State();
					break;
				}
				case State.Step1:
				{
					SetStep2State();
					break;
				}
				case State.Step2:
				{
					SetSlideState();
					break;
				}
			}
		}

		/// <summary>
		/// Has no callers in code and is reached through an animation event, so it must keep this
		/// name. It re-enables pickup when the slide ends.
		/// </summary>
		private void AnimEvent_SlideEnd()
		{
			_trigger.enabled = true;

			_landingStorage.gumState = State.OnGround;
		}
	}
}
