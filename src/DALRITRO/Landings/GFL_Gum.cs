/*
 * Tracks a collectible through three saved states: in the chest, on the ground and received. The
 * owning chest calls Init with the ground parent and then calls Show, Hide and Jump as it opens,
 * closes and is kicked. Jump moves the gum under the ground parent and saves OnGround. OnReceive,
 * accepted only from the ground, saves Received and adds one to the gum count. The state is stored
 * in the persistent landing save data.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Rendering;

namespace DALRITRO.Landings
{
	public class GFL_Gum : MonoBehaviour, LND_IGum
	{
		public enum State
		{
			InChest,
			OnGround,
			Received
		}

		[SerializeField]
		private int _sortingOrderInChest = 110;
		[SerializeField]
		private int _sortingOrderOnGround = 150;

		[SerializeField]
		private SortingGroup _sortingGroup;
		[SerializeField]
		private Animator _animator;
		[SerializeField]
		private Collider2D _trigger;
		[SerializeField]
		private ParticleSystem _splash;
		[SerializeField]
		private GameObject _body;
		[SerializeField]
		private AudioSource _receiveAudio;

		private Transform _groundParent;

		private GumDataManager _gumDataManager;

		private SlotBiomeData.PersistentBiomeData.GF.Landing _landingStorage;

		private static readonly int kJumpStateHash = Animator.StringToHash("Jump");
		private static readonly int kGroundIdleStateHash = Animator.StringToHash("GroundIdle");

		public void Init(Transform groundParent)
		{
			_groundParent = groundParent;
			CaptureSaveData();
			CaptureGumDataManager();

			// Restores the saved state. Any value other than InChest or OnGround is treated as
			// received, and the object is hidden.
			switch(_landingStorage.gumState)
			{
				case State.InChest:
				{
					SetInChestState();
					break;
				}

				case State.OnGround:
				{
					SetOnGroundState();
					break;
				}

				default:
				{
					SetReceivedState();
					break;
				}
			}
		}

		private void CaptureSaveData()
		{
			var slot = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot;
			_landingStorage = slot.persistentBiomeData.gf.landing;
		}

		private void CaptureGumDataManager()
		{
			_gumDataManager = UnityAutoSingleton<GumDataManager, UnityAutoSingleton.ImmortalAspect>.I;
		}

		private void SetReceivedState()
		{
			_trigger.enabled = false;
			gameObject.SetActive(false);
		}

		private void SetInChestState()
		{
			_sortingGroup.sortingOrder = _sortingOrderInChest;
			
			_trigger.enabled = false;
			gameObject.SetActive(true);
		}

		private void SetOnGroundState()
		{
			_sortingGroup.sortingOrder = _sortingOrderOnGround;
			
			transform.SetParent(_groundParent);
			gameObject.SetActive(true);
			_trigger.enabled = true;
			_animator.Play(kGroundIdleStateHash);
		}

		/// <summary>
		/// Show and Hide act only while the gum is in the chest, so a gum on the ground or already
		/// received is not toggled along with the chest.
		/// </summary>
		public void Show()
		{
			if(_landingStorage.gumState == State.InChest)
			{
				gameObject.SetActive(true);
			}
		}

		public void Hide()
		{
			if(_landingStorage.gumState == State.InChest)
			{
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Returns false unless the gum is still in the chest, which lets the chest handle the kick
		/// itself. The trigger and the ground sorting order are applied later, in
		/// AnimEvent_JumpEnd.
		/// </summary>
		public bool Jump()
		{
			if(_landingStorage.gumState != State.InChest)
			{
				return false;
			}

			transform.SetParent(_groundParent);
			_animator.Play(kJumpStateHash);

			_landingStorage.gumState = State.OnGround;
			return true;
		}

		public void OnReceive()
		{
			if(_landingStorage.gumState != State.OnGround)
			{
				return;
			}
			_trigger.enabled = false;
			
			_receiveAudio.Play();
			_splash.Play(false);
			// Only the body is hidden, and the GameObject stays active while the splash plays.
			_body.SetActive(false);
			_landingStorage.gumState = State.Received;
			_gumDataManager.count++;
		}

		private void AnimEvent_JumpEnd()
		{
			_trigger.enabled = true;
			_sortingGroup.sortingOrder = _sortingOrderOnGround;
		}
	}
}
