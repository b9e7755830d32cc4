/*
 * Tracks the vehicle body collider that last entered. While that same collider stays inside, it
 * passes the vehicle to the callback given to Init on every stay step. Init must run before the
 * first stay event, because the callback is invoked directly.
 */
using System;
using UnityEngine;

public class QuickSandVehicleTrigger : MonoBehaviour
{
	#region Inspector

	[SerializeField]
	private BoxCollider2D		_collider;

	#endregion

	private Action<BaseVehicleController>					_onTrigger;
	private Collider2D			_vehicleCollider;
	private BaseVehicleController _vehicle;

	public bool					state { get { return _collider.enabled; } set { _collider.enabled = value; } }

	#region MonoBehaviour implementation

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("VehicleBody"))
		{
			var bodyTriggerController = other.GetComponent<BodyTriggerController>();
			if (null != bodyTriggerController)
			{
				_vehicle = bodyTriggerController.vehicle;
				_vehicleCollider = other;
			}
		}
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		// Stay events from any other collider are ignored.
		if (other == _vehicleCollider)
		{
			_onTrigger(_vehicle);
		}
	}

	#endregion

	/// <summary>
	/// Also hands its own box collider back to the caller.
	/// </summary>
	public BoxCollider2D Init(Action<BaseVehicleController> onTrigger)
	{
		_onTrigger = onTrigger;
		return _collider;
	}
}
