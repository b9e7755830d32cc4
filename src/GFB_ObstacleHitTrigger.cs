/*
 * Calls the handler given to Init when a collider carrying a vehicle damager of type Blast,
 * Hedgehogs or Totem enters the trigger. Colliders without a damager, and every other damager type
 * including BearHitWave, are ignored.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

#pragma warning disable 649

public class GFB_ObstacleHitTrigger : MonoBehaviour
{
    // Params fields
    [SerializeField] private Collider2D _trigger;

    // Buffer
    private Action _onHit;

    // MonoBehaviour: ----------------------------------------

    private void OnTriggerEnter2D(Collider2D other)
    {
        var vehicleDamager = VehicleDamagerHelper.GetVehicleDamager(other);
        if (null != vehicleDamager && IsDangerousDamager(vehicleDamager))
        {
            DelegateUtility.InvokeSafe(_onHit);
        }
    }

    // ---------------

    public void Init(Action onHit)
    {
        _onHit = onHit;
    }

    // ---------------

    private static bool IsDangerousDamager(IVehicleDamager damager)
    {
        // Any damager type not listed here falls through to false.
        var damagerType = damager.damagerType;
        switch (damagerType)
        {
            case DamagerType.Blast:
            case DamagerType.Hedgehogs:
            case DamagerType.Totem:
                return true;
        }
        return false;
    }
}
