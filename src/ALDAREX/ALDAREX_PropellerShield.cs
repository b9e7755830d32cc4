/*
 * Shield that copies the player vehicle's world position and rotation every LateUpdate and is
 * shown only while the propeller is in use. Init caches references, deactivates the GameObject and
 * subscribes to PropellerModificator's static onUse and onUnuse events, which switch it on and
 * off. OnDestroy unsubscribes so the static events stop calling a destroyed object.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace ALDAREX
{
	public class ALDAREX_PropellerShield : MonoBehaviour
	{
		#region Variables

		private GameObject		_gameObject		= null;
		private Transform		_transform		= null;
		private Transform		_vehicleTransform = null;

		#endregion
		#region Monobehaviour Functions

		private void OnDestroy()
		{
			Unsubscribe();
		}

		/// <summary>
		/// LateUpdate runs only while the GameObject is active, so the shield stops following
		/// whenever it is hidden.
		/// </summary>
		private void LateUpdate()
		{
			Vector3 position	= _vehicleTransform.position;
			Quaternion rotation	= _vehicleTransform.rotation;
			_transform.SetPositionAndRotation(position, rotation);
		}

		#endregion
		#region Public Functions

		public void Init()
		{
			_gameObject			= gameObject;
			_transform			= transform;
			BaseVehicleController vehicle		= UnitySemiSingleton<BaseRaceManager>.I.vehicle;
			_vehicleTransform	= vehicle.transform;
			// Starting inactive keeps the shield hidden until the first onUse event.
			_gameObject.SetActive(false);
			Subscribe();
		}

		#endregion
		#region Private Functions

		private void OnPropellerUse()
		{
			_gameObject.SetActive(true);
		}

		private void OnPropellerUnuse()
		{
			_gameObject.SetActive(false);
		}

		private void Subscribe()
		{
			PropellerModificator.onUse		+= OnPropellerUse;
			PropellerModificator.onUnuse	+= OnPropellerUnuse;
		}

		private void Unsubscribe()
		{
			PropellerModificator.onUse		-= OnPropellerUse;
			PropellerModificator.onUnuse	-= OnPropellerUnuse;
		}

		#endregion
	}
} 
