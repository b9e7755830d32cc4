/*
 * Collectable taker placed on a vehicle; the driver is that vehicle's chuDriver, read on each
 * access.
 */
using UnityEngine;

public class VehicleCollectableTaker : BaseCollectableTaker
{
	[SerializeField] private BaseVehicleController _vehicle;

	public override BaseDriverController driver { get { return _vehicle.chuDriver; } }
	public override BaseVehicleController vehicle { get { return _vehicle; } }
}
