/*
 * Tells a registered callback the unit direction from a vehicle to this object whenever a collider
 * tagged "VehicleBody" enters a trigger here; the callback is set through Init.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace Race.Environment
{
	public class RoadBushVehicleTrigger : MonoBehaviour
	{
		[SerializeField]
		private Collider2D _trigger;

		private Action<Vector2> _onVehicleCallback;

		private Transform _transform;

		public Collider2D trigger
		{
			get
			{
				return _trigger;
			}
		}

		public bool state
		{
			get
			{
				return _trigger.enabled;
			}
			set
			{
				_trigger.enabled = value;
			}
		}

		private void Awake()
		{
			_transform = transform;
		}

		public void Init(Action<Vector2> onVehicleCallback)
		{
			_onVehicleCallback = onVehicleCallback;
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.CompareTag("VehicleBody"))
			{
				Transform transform = other.transform;
				// Points from the vehicle toward this object, with z dropped; a bush at (3,0) and
				// a vehicle at (0,0) give (3,0), normalized to (1,0).
				Vector2 arg = _transform.position - transform.position;
				arg.Normalize();
				DelegateUtility.InvokeSafe(_onVehicleCallback, arg);
			}
		}
	}
}
