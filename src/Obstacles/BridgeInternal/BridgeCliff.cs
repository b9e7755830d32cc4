/*
 * Holds a vehicle at the bridge cliff only for a limited time. When the vehicle body enters, a
 * timer of the preset's cliffStuckDelay starts, and leaving cancels it. If the timer fires, the
 * blocking collider turns off and the cliff damager turns on; Restore reverses both. Init must run
 * before any entry because the preset is read then.
 */
using UnityEngine;
using DALRITRO.Utilities;

//================================================
namespace Obstacles.BridgeInternal
{
	public class BridgeCliff : MonoBehaviour
	{
		[SerializeField]
		private BoxCollider2D _collider = null;
		[SerializeField]
		private BridgeCliffDamager _damager = null;

		private BridgeObstaclePreset _preset = null;
		private Coroutine _timerCoroutine = null;

		private void OnTriggerEnter2D(Collider2D other)
		{
			// The null check stops a second entry from starting a second timer while one is
			// pending.
			if (other.CompareTag("VehicleBody") && null == _timerCoroutine)
			{
				_timerCoroutine = CoroutineUtility.Invoke(this, StopVehicle, _preset.cliffStuckDelay, false);
			}
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			if (other.CompareTag("VehicleBody"))
			{
				CoroutineUtility.StopCoroutineSafe(this, ref _timerCoroutine);
			}
		}

		//================================================

		public void Init(BridgeObstaclePreset preset)
		{
			_preset = preset;
		}

		public void Restore()
		{
			_collider.enabled = true;
			_damager.state = false;
		}

		private void StopVehicle()
		{
			_collider.enabled = false;
			_damager.state = true;
		}
	}
}
