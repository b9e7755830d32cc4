/*
 * Plays the assigned vibration preset when a collider tagged as the vehicle's surface reporter
 * enters the bar's trigger.
 */
using UnityEngine;

//================================================
namespace Obstacles.BridgeInternal
{
	public class BridgeBarVibro : MonoBehaviour
	{
		private const string kTag = "VehicleSurfaceReporter";

		[SerializeField]
		private BaseVibrationPreset _vibrationPreset = null;

		private void OnTriggerEnter2D(Collider2D other)
		{
			// Unity still sends trigger messages to disabled components, so the enabled flag is
			// checked here.
			if (enabled && other.CompareTag(kTag))
			{
				Vibrate();
			}
		}

		//================================================

		private void Vibrate()
		{
			if (null != _vibrationPreset)
			{
				VibrationHelper.Vibrate(_vibrationPreset, false);
			}
		}
	}
}
