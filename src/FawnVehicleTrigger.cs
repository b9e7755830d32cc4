/*
 * Wraps a 2D trigger collider that runs the callback given to Init each time a collider tagged
 * VehicleBody enters it; state arms or disarms it by toggling the collider.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

public class FawnVehicleTrigger : MonoBehaviour
{
  [SerializeField] private Collider2D _trigger = null;

  private Action _onVehicleCallback;

  public Collider2D trigger => _trigger;

  public bool state
  {
    get => _trigger.enabled;
    set => _trigger.enabled = value;
  }

  public void Init(Action onVehicleCallback)
  {
    _onVehicleCallback = onVehicleCallback;
  }

  private void OnTriggerEnter2D(Collider2D other)
  {
    if (other.CompareTag("VehicleBody"))
      DelegateUtility.InvokeSafe(_onVehicleCallback);
  }
}
