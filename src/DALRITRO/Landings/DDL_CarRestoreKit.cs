/*
 * Shows a car restore kit, starts its restoring animation through an animator trigger, and relays
 * two animation moments as events.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	public class DDL_CarRestoreKit : MonoBehaviour
	{
		private readonly int kIsRestoringTriggerHash = Animator.StringToHash("IsRestoring");

		[SerializeField]
		private Animator _animator;

		public event Action onCarAppeared;

		public event Action onRestoreComplete;

		public void Idle()
		{
			gameObject.SetActive(true);
		}

		public void Restore()
		{
			_animator.SetTrigger(kIsRestoringTriggerHash);
		}

		private void AnimEvent_OnCarAppeared()
		{
			onCarAppeared.InvokeSafe();
		}

		private void AnimEvent_OnRestoreComplete()
		{
			// The event is raised before the object is deactivated, so handlers run while the kit
			// is still active.
			onRestoreComplete.InvokeSafe();
			gameObject.SetActive(false);
		}
	}
}
