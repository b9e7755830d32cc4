/*
 * Makes a rock damage a vehicle. When a vehicle-body collider enters the trigger, the rock
 * disables its collider and invokes the hit callback stored by Init, so it reports at most one hit
 * until state turns the collider back on.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace Obstacles.RockInternal
{
  public class RockDamager : MonoBehaviour, IVehicleDamager
  {
    Transform IVehicleDamager.transform
    {
      get { return transform; }
    }

    public DamagerType damagerType
    {
      get { return DamagerType.Rock; }
    }

    public DamagerGroup damagerGroup
    {
      get { return DamagerGroup.Single; }
    }

    public bool state
    {
      get { return _collider.enabled; }
      set { _collider.enabled = value; }
    }

    [SerializeField]
    private Collider2D _collider;

    private Action _onVehicleHit;

    private void OnTriggerEnter2D(Collider2D other)
    {
      if (other.CompareTag("VehicleBody"))
      {
        // Disabling the collider before invoking the callback prevents a second contact from
        // reporting again.
        _collider.enabled = false;
        DelegateUtility.InvokeSafe(_onVehicleHit);
      }
    }

    public void Init(Action onVehicleHit)
    {
      _onVehicleHit = onVehicleHit;
    }
  }
}
