/*
 * Drives a dancing-pants animation: StartDancing and StopDancing fire Animator triggers, and Hide
 * deactivates the object.
 */
using UnityEngine;

namespace Quests
{
	public class PantsQuestPants : MonoBehaviour
	{
		private static readonly int kStartTriggerHash = Animator.StringToHash("Start");
		private static readonly int kStopTriggerHash = Animator.StringToHash("Stop");
		
		[SerializeField]
		private Animator _animator;
		
		public void StartDancing()
		{
			// Triggers are skipped while the object is inactive or disabled, so calls after Hide
			// do nothing.
			if (isActiveAndEnabled)
			{
				_animator.SetTrigger(kStartTriggerHash);
			}
		}
		
		public void StopDancing()
		{
			if (isActiveAndEnabled)
			{
				_animator.SetTrigger(kStopTriggerHash);
			}
		}
		
		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
