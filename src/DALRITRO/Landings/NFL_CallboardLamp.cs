/*
 * Controls the callboard lamp and its flies. Enable and Disable switch both objects on or off, and
 * the blink methods fire animator triggers. OnKickEvent turns a kick into a short blink.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	public class NFL_CallboardLamp : MonoBehaviour
	{
		[SerializeField] private Animator _animator;
		[SerializeField] private GameObject _fliesRoot;

		private readonly int kWaitStateHash = Animator.StringToHash("Wait");
		private readonly int kIsBlinkingTriggerHash = Animator.StringToHash("IsBlinking");
		private readonly int kIsBlinkingShortTriggerHash = Animator.StringToHash("IsBlinkingShort");

		public void Enable()
		{
			gameObject.SetActive(true);
			_fliesRoot.SetActive(true);
		}

		public void Disable()
		{
			// Runs before deactivation, while the animator is still active, and passes it the Wait
			// state hash.
			_animator.PlayDefaults(kWaitStateHash);
			gameObject.SetActive(false);
			_fliesRoot.SetActive(false);
		}

		public void Blink()
		{
			// The trigger is skipped while the lamp is hidden or its animator is not initialized.
			if(_animator.isInitialized && gameObject.activeSelf)
				_animator.SetTrigger(kIsBlinkingTriggerHash);
		}

		public void BlinkShort()
		{
			if(_animator.isInitialized && gameObject.activeSelf)
				_animator.SetTrigger(kIsBlinkingShortTriggerHash);
		}

		public void OnKickEvent() => BlinkShort();
	}
}
