/*
 * Trigger collider that presents itself through IVehicleDamager as a single GiantTongue damager.
 * The state property turns the collider on and off. On contact with the vehicle body, it switches
 * itself off and invokes the hit callback passed to Init.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;



public class GiantTongueDamager : MonoBehaviour, IVehicleDamager {



    [SerializeField] private Collider2D _collider;  // should be attached to prefab



    private Action _onVehicleHit;



    public DamagerType  damagerType { get { return DamagerType.GiantTongue; } }
    public DamagerGroup damagerGroup { get { return DamagerGroup.Single; } }
    Transform   IVehicleDamager.transform { get { return transform; } }

    public bool         state {
        get { return _collider.enabled; }

        set {
            _collider.enabled = value;
        }
    }



    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("VehicleBody")) {
            // The collider is disabled before the callback, so one activation damages at most once
            // until a tongue sets state true again.
            _collider.enabled = false;

            _onVehicleHit.InvokeSafe();
        }
    }



    public void Init(Action onVehicleHit) {
        _onVehicleHit = onVehicleHit;
        // Starts disabled; a tongue enables it when an attack begins.
        _collider.enabled = false;
    }
}
