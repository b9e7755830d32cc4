/*
 * Wraps the hare's vehicle collider: state turns the collider on or off, and a contact with an
 * object tagged VehicleBody runs the callback given to Init.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.HareCarrotInternal
{
  public class HareVehicleTrigger : MonoBehaviour
  {
    [SerializeField] private Collider2D _trigger = null;

    private Action _onVehicleCallback = null;

    public Collider2D trigger { get { return _trigger; } }

    public bool state { get { return _trigger.enabled; } set { _trigger.enabled = value; } }

    public void Init(Action onVehicleCallback)
    {
      _onVehicleCallback = onVehicleCallback;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
      if (other.CompareTag("VehicleBody"))
      {
        _onVehicleCallback.InvokeSafe();
      }
    }
  }
}
