/*
 * Trigger damager for the hit wave. Init stores the vehicle callback and starts with the collider
 * off, and the state property toggles the collider. A "VehicleBody" trigger invokes the callback
 * and only then disables the collider, so a callback that sets state to true is undone right away.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace ALDAREX
{
	public class ALDAREX_HitWaveDamager : MonoBehaviour, IVehicleDamager
	{
		#region Variables

		//	References
		[SerializeField]
		private Collider2D	_collider	= null;

		private Action		_onVehicleHit;

		#endregion
		#region Properties

		public DamagerType damagerType
		{
			get
			{
				return DamagerType.FinalHitWave;
			}
		}

		public DamagerGroup damagerGroup
		{
			get
			{
				return DamagerGroup.Single;
			}
		}

		public bool state
		{
			get
			{
				return _collider.enabled;
			}
			set
			{
				_collider.enabled = value;
			}
		}

		Transform IVehicleDamager.transform
		{
			get
			{
				return transform;
			}
		}

		#endregion
		#region Monobehaviour Functions

		private void OnTriggerEnter2D(Collider2D other)
		{
			if(other.CompareTag("VehicleBody"))
			{
				_onVehicleHit.InvokeSafe();
				_collider.enabled = false;
			}
		}

		#endregion
		#region Public Functions

		public void Init(Action onVehicleHit)
		{
			_onVehicleHit		= onVehicleHit;
			_collider.enabled	= false;
		}

		#endregion
	}
}
