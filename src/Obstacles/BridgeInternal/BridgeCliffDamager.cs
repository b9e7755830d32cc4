/*
 * Acts as a permanent bridge-cliff damager whose state is its collider's enabled flag. BridgeCliff
 * switches it on, and the first vehicle body that enters switches it off again.
 */
using UnityEngine;

//================================================
namespace Obstacles.BridgeInternal
{
	public class BridgeCliffDamager : MonoBehaviour, IVehicleDamager
	{
		[SerializeField]
		private BoxCollider2D _collider = null;

		public DamagerType damagerType
		{
			get { return DamagerType.BridgeCliff; }
		}

		public DamagerGroup damagerGroup
		{
			get { return DamagerGroup.Permanent; }
		}

		Transform IVehicleDamager.transform
		{
			get { return transform; }
		}

		public bool state
		{
			set { _collider.enabled = value; }
			get { return _collider.enabled; }
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.CompareTag("VehicleBody"))
			{
				_collider.enabled = false;
			}
		}
	}
}
