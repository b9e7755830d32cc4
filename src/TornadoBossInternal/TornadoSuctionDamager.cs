/*
 * Trigger-collider damager for the tornado suction: state switches the collider on and off. A
 * vehicle body entering the collider disables it before the callback given to Init is invoked.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace TornadoBossInternal
{
	public class TornadoSuctionDamager : MonoBehaviour, IVehicleDamager
	{
		public DamagerType damagerType => DamagerType.TornadoSuction;
		public DamagerGroup damagerGroup => DamagerGroup.Single;
		Transform IVehicleDamager.transform => transform;

		public bool state
		{
			get => _collider.enabled;
			set => _collider.enabled = value;
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			if(other.CompareTag("VehicleBody"))
			{
				state = false;
				_onVehicleHit.InvokeSafe();
			}
		}

		[SerializeField]
		private Collider2D _collider = null;

		private Action _onVehicleHit = null;

		public void Init(Action onVehicleHit)
		{
			_onVehicleHit = onVehicleHit;
			state = false;
		}
	}
}
