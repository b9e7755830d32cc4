/*
 * Drives the exit pointer. Activate plays its animation and unlocks its backlight, and pressing it
 * asks GFRE_Manager for the exit popup. While the challenge is failed, the backlight is locked as
 * a popup opens and unlocked as it closes.
 */
using BitStrap;
using UnityEngine;

namespace DALRITRO
{
	public class GFRE_PointerController : MonoBehaviour
	{
		/// <summary>
		/// Hashed once so that SetTrigger avoids a string lookup on each call.
		/// </summary>
		private static readonly int kActivateTriggerHash = Animator.StringToHash("Activate");

		// Editing --------------------------------------------------------------------

		[SerializeField]
		private Animator _animator;
		[SerializeField]
		private BaseBacklight _backlight;
		
		// Properties -----------------------------------------------------------------
		
		public bool isEnabled => _backlight.isAccessible;
		public bool isActive => _backlight.isActive;

		// MonoBehaviour --------------------------------------------------------------
		
		private void OnEnable()
		{
			PopupWindow.onStateChanged += OnPopupStateChanged;
		}

		private void OnDisable()
		{
			PopupWindow.onStateChanged -= OnPopupStateChanged;
		}
		
		/// <summary>
		/// Popups opened during other challenge states leave the backlight untouched.
		/// </summary>
		private void OnPopupStateChanged(bool open)
		{
			if(GFRE_Manager.I.challengeState == REV_ChallengeState.Failed)
				SetPointerBacklightState(!open);
		}

		// Custom members -------------------------------------------------------------

		[Button]
		public void Activate()
		{
			_animator.SetTrigger(kActivateTriggerHash);
			SetPointerBacklightState(true);
		}
		
		private void SetPointerBacklightState(bool active)
		{
			if(active)
			{
				_backlight.Unlock();
				_backlight.Hide();
			} 
			else 
				_backlight.Lock();
		}
		
		public void OnPointerPress()
		{
			GFRE_Manager.I.ShowExitPopup();
		}
	}
}
