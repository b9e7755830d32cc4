/*
 * Trigger damager for a feather. The state property just toggles the box collider. On the first
 * trigger from a collider tagged "VehicleBody" or "PropellerShield", the damager disables itself
 * and then calls the matching Init callback, so it reports at most one hit until it is re-enabled.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace ALDAREX
{
	public class ALDAREX_FeatherDamager : MonoBehaviour, IVehicleDamager
	{
		#region Variables

		//	References
		[SerializeField]
		private BoxCollider2D _collider = null;

		private Action _onVehicleHit;
		private Action _onPropellerHit;

		#endregion
		#region Properties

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

		public DamagerType damagerType
		{
			get
			{
				return DamagerType.FinalFeather;
			}
		}

		public DamagerGroup damagerGroup
		{
			get
			{
				return DamagerGroup.Single;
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
			// The vehicle tag is checked first. Colliders with any other tag are ignored and leave
			// the collider enabled.
			if (other.CompareTag("VehicleBody"))
			{
				_collider.enabled = false;
				_onVehicleHit.InvokeSafe();
			}
			else if (other.CompareTag("PropellerShield"))
			{
				_collider.enabled = false;
				_onPropellerHit.InvokeSafe();
			}
		}

		#endregion
		#region Public Functions

		public void Init(Action onVehicleHit, Action onPropellerHit)
		{
			_onVehicleHit = onVehicleHit;
			_onPropellerHit = onPropellerHit;
		}

		#endregion
	}
} 
