/*
 * Collectable taker placed on a driver; the vehicle is read from that driver on each access.
 */
using UnityEngine;

public class DriverCollectableTaker : BaseCollectableTaker
{
	[SerializeField] private BaseDriverController _driver;

	public override BaseDriverController driver { get { return _driver; } }
	public override BaseVehicleController vehicle { get { return _driver.vehicle; } }
}
