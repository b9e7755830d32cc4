/*
 * A car prefab tagged with a CarName. Init shows its sidecar only in Coop mode and hides it in
 * every other mode.
 */
using UnityEngine;

public class WFE_Car : MonoBehaviour
{
	[SerializeField]
	private CarNameStableEnum _carName = default;
	[SerializeField]
	private GameObject _sidecar = default;

	public CarName carName => _carName.value;

	public void Init()
	{
		InitSidecar();
	}

	private void InitSidecar()
	{
		switch(CoopManager.I.mode)
		{
			case CoopMode.Coop:
				_sidecar.SetActive(true);
				break;

			default:
				_sidecar.SetActive(false);
				break;
		}
	}
}
