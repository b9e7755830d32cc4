/*
 * One-shot trigger: Init stores a callback and enables the collider, and the first
 * WunderCameraTrigger-tagged contact disables it and invokes the callback until Refresh re-enables
 * it.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class KeleCityCameraTrigger : MonoBehaviour
{
		[SerializeField]
		private Collider2D    _trigger;

		System.Action         _onTrigger;


		public void Init(System.Action onTrigger)
		{
				this._onTrigger = onTrigger;
				this._trigger.enabled = true;
		}


		public void Refresh()
		{
				this._trigger.enabled = true;
		}


		void OnTriggerEnter2D(Collider2D other)
		{
				if(other.CompareTag("WunderCameraTrigger"))
				{
						this._trigger.enabled = false;
						DelegateUtility.InvokeSafe(this._onTrigger);
				}
		}
}
