/*
 * Damager in the Permanent group for a landslide. Init caches the transform and the vehicle
 * callback, Place moves it in world space, and state and collider expose the box collider. A
 * "VehicleBody" trigger disables the collider before invoking the callback. Place uses the cached
 * transform, so Init must run first.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace ALDAREX
{
	public class ALDAREX_LandslideDamager : MonoBehaviour, IVehicleDamager
	{
		#region Variables

		[SerializeField]
		private BoxCollider2D	_collider	= null;

		private Action			_onVehicleHit;
		private Transform		_transform;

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

		Transform IVehicleDamager.transform
		{
			get
			{
				return transform;
			}
		}

		public DamagerType damagerType
		{
			get
			{
				return DamagerType.FinalLandslide;
			}
		}

		public DamagerGroup damagerGroup
		{
			get
			{
				return DamagerGroup.Permanent;
			}
		}

		public BoxCollider2D collider
		{
			get
			{
				return _collider;
			}
		}

		#endregion
		#region Monobehaviour Functions

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.CompareTag("VehicleBody"))
			{
				_collider.enabled = false;
				_onVehicleHit.InvokeSafe();
			}
		}

		#endregion
		#region Public Functions

		public void Init(Action onVehicleHit)
		{
			_transform		= transform;
			_onVehicleHit	= onVehicleHit;
		}

		/// <summary>
		/// World-space placement; relies on _transform having been cached by Init.
		/// </summary>
		public void Place(Vector3 position)
		{
			_transform.position = position;
		}

		#endregion
	}
}
