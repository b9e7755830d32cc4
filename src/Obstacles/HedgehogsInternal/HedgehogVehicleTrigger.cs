/*
 * A separate trigger collider calls the Init callback each time a vehicle body enters it.
 * HedgehogDamager uses it to make the hedgehog hop, and the state property toggles the collider.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

//================================================
namespace Obstacles.HedgehogsInternal
{
	public class HedgehogVehicleTrigger : MonoBehaviour
	{
		[SerializeField]
		private Collider2D _trigger = null;

		private System.Action _onVehicleCallback = null;

		//================================================

		public Collider2D trigger
		{
			get { return _trigger; }
		}

		public bool state
		{
			set { _trigger.enabled = value; }
			get { return _trigger.enabled; }
		}

		//================================================

		public void Init(Action onVehicleCallback)
		{
			_onVehicleCallback = onVehicleCallback;
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.CompareTag("VehicleBody"))
			{
				// Unlike the damage collider, this trigger does not disable itself, so every
				// vehicle entry fires the callback.
				DelegateUtility.InvokeSafe(_onVehicleCallback);
			}
		}
	}
}
