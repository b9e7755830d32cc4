/*
 * Exposes the driver and the vehicle behind an object that takes collectables.
 */
using UnityEngine;

public abstract class BaseCollectableTaker : MonoBehaviour
{
	public abstract BaseDriverController driver { get; }
	public abstract BaseVehicleController vehicle { get; }
}
