/*
 * Invokes the callback stored by Init each time a collider tagged as a vehicle body enters its
 * trigger collider. The call goes through DelegateUtility.InvokeSafe. state enables or disables
 * that trigger collider.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace Obstacles.RisingBoxInternal
{
  public class RisingBoxVehicleTrigger : MonoBehaviour
  {
    public bool state
    {
      get { return _trigger.enabled; }
      set { _trigger.enabled = value; }
    }

    [SerializeField]
    private Collider2D _trigger;

    private Action _onVehicleCallback;

    public void Init(Action onVehicleCallback)
    {
      _onVehicleCallback = onVehicleCallback;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
      if (other.CompareTag("VehicleBody"))
      {
        DelegateUtility.InvokeSafe(_onVehicleCallback);
      }
    }
  }
}
