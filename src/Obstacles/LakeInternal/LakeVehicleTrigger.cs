/*
 * Reports a vehicle to a callback for as long as it stays inside a box trigger. On entry, a
 * collider tagged as a vehicle body that carries a BodyTriggerController is recorded together with
 * its vehicle. On every stay callback for that same collider, the callback stored by Init receives
 * the vehicle. Init also returns the box collider, and state switches the trigger on and off.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace Obstacles.LakeInternal
{
  public class LakeVehicleTrigger : MonoBehaviour
  {
    [SerializeField]
    private BoxCollider2D _collider;

    private Action<BaseVehicleController> _onTrigger;
    private Collider2D _vehicleCollider;
    private BaseVehicleController _vehicle;

    public bool state
    {
      get { return _collider.enabled; }
      set { _collider.enabled = value; }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
      if (other.CompareTag("VehicleBody"))
      {
        BodyTriggerController bodyTrigger = other.GetComponent<BodyTriggerController>();

        if (null != bodyTrigger)
        {
          _vehicle = bodyTrigger.vehicle;
          _vehicleCollider = other;
        }
      }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
      if (other == _vehicleCollider)
      {
        // The callback is invoked directly, so Init has to have run before a vehicle stays in the
        // trigger.
        _onTrigger(_vehicle);
      }
    }

    public BoxCollider2D Init(Action<BaseVehicleController> onTrigger)
    {
      _onTrigger = onTrigger;

      return _collider;
    }
  }
}
