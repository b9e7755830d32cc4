/*
 * Quicksand damager whose on/off state is simply its collider's enabled flag; the obstacle arms
 * it, and it disarms itself on the first vehicle body contact.
 */
using UnityEngine;

public class QuickSandDamager : MonoBehaviour, IVehicleDamager
{
	#region Inspector

	[SerializeField]
	private Collider2D		_collider;

	#endregion

	public DamagerType		damagerType { get { return DamagerType.QuickSand; } }
	public DamagerGroup		damagerGroup { get { return DamagerGroup.Permanent; } }
	public bool				state { get { return _collider.enabled; } set { _collider.enabled = value; } }


	#region MonoBehaviour implementation

	/// <summary>
	/// Turning state off here means the trigger fires once until something sets state back to true.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("VehicleBody"))
		{
			state = false;
		}
	}

	#endregion


	#region IVehicleDamager implementation

	Transform IVehicleDamager.transform { get { return transform; } }

	#endregion
}
