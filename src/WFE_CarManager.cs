/*
 * Spawns the car that CarManager selected. It finds the first prefab with a matching carName,
 * instantiates it under the parent, resets its local transform and calls Init. Nothing is spawned
 * when no prefab matches.
 */
using UnityEngine;

using DALRITRO.Utilities;

public class WFE_CarManager : MonoBehaviour
{
	[SerializeField]
	private Transform _parent = default;
	[SerializeField]
	private WFE_Car[] _prefabs = default;

	public void Init()
	{
		CarName name = CarManager.I.carName;
		WFE_Car prefab = GetPrefab(name);

		if(null == prefab) return;

		WFE_Car car = Instantiate(prefab, _parent);
		// Resetting clears any offset the prefab carried, so the car sits exactly on the parent.
		car.transform.ResetLocal();
		car.Init();
	}

	private WFE_Car GetPrefab(CarName name)
	{
		for(int i = 0, c = _prefabs.Length; i < c; i++)
		{
			WFE_Car car = _prefabs[i];

			if(car.carName == name) return car;
		}

		return null;
	}
}
