using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps car names to vehicle prefabs. If two vehicles have the same car name, the later one in the
/// list replaces the earlier.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Race/Vehicles/" + nameof(VehicleContainer), fileName = nameof(VehicleContainer))]
public class VehicleContainer : BaseKeyValueContainer<CarName, BaseVehicleController>
{
	[System.Serializable]
	public class Vehicles : CustomPropertyArray<BaseVehicleController> { }

	[SerializeField]
	private Vehicles _vehicles = new Vehicles();

	protected override IEqualityComparer<CarName> comparer
	{
		get { return Comparers.CarNameComparer; }
	}

	protected override void Populate()
	{
		BaseVehicleController[] list = _vehicles.list;

		for (int i = 0, count = list.Length; i < count; i++)
		{
			BaseVehicleController vehicle = list[i];
			_container[vehicle.carName] = vehicle;
		}
	}
}
