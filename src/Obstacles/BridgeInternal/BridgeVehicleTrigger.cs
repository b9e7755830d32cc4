/*
 * Fires the Init callback with the vehicle whose body first enters this box collider, then
 * disables the collider. Reinit resizes the box so that it covers local x from offset to
 * totalLength.
 */
using UnityEngine;
using System;

//================================================
namespace Obstacles.BridgeInternal
{
	public class BridgeVehicleTrigger : MonoBehaviour
	{
		[SerializeField]
		private BoxCollider2D _collider = null;

		private Action<BaseVehicleController> _onTrigger = null;

		//================================================

		public bool state
		{
			get { return _collider.enabled; }
			set { _collider.enabled = value; }
		}

		//================================================

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.CompareTag("VehicleBody"))
			{
				var bodyTriggerController = other.GetComponent<BodyTriggerController>();
				if (null != bodyTriggerController)
				{
					var vehicle = bodyTriggerController.vehicle;
					// The delegate is called directly, so Init must run before any vehicle can
					// enter.
					_onTrigger(vehicle);
					state = false;
				}
			}
		}

		//================================================

		public BoxCollider2D Init(Action<BaseVehicleController> onTrigger)
		{
			_onTrigger = onTrigger;
			return _collider;
		}

		public void Reinit(float totalLength, float offset)
		{
			float length = totalLength - offset;
			// If the offset reaches or passes the total length, nothing is left to cover, so the
			// trigger is switched off.
			if (length <= 0f)
			{
				state = false;
				return;
			}

			var size = _collider.size;
			size.x = length;
			_collider.size = size;

			var localOffset = _collider.offset;
			// The box centre sits halfway along the covered span. For example, totalLength 10 and
			// offset 4 give size 6 and centre x 7.
			localOffset.x = (offset + length * 0.5f);
			_collider.offset = localOffset;

			state = true;
		}
	}
}
