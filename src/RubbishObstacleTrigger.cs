/*
 * Sends 2D trigger entries to one of two callbacks based on the other collider's tag: one for the
 * vehicle body and one for the tornado boss hit trigger. The state property enables or disables
 * the collider itself, which turns detection on or off.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

public class RubbishObstacleTrigger : MonoBehaviour
{
    [SerializeField] private Collider2D  _trigger;

    private Action _onVehicleTrigger;
    private Action _onTornadoTrigger;

    public Collider2D trigger => _trigger;

    public bool state
    {
        get => _trigger.enabled;
        set => _trigger.enabled = value;
    }

    /// <summary>
    /// This single-callback overload registers the same action for both tags.
    /// </summary>
    public void Init(Action onCommonTrigger)
    {
        _onVehicleTrigger = onCommonTrigger;
        _onTornadoTrigger = onCommonTrigger;
    }

    public void Init(Action onVehicleTrigger, Action onTornadoTrigger)
    {
        _onVehicleTrigger = onVehicleTrigger;
        _onTornadoTrigger = onTornadoTrigger;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody")) {
            _onVehicleTrigger.InvokeSafe();
        } else if (other.CompareTag("TornadoBossHitTrigger")) {
            _onTornadoTrigger.InvokeSafe();
        }
    }
}
