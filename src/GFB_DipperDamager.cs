/*
 * A vehicle damager whose collider follows the component's enabled state. The first "VehicleBody"
 * collider that enters switches the collider off and raises onVehicleHit, so a swing registers one
 * hit until state or OnEnable turns it back on.
 */
using System;

using UnityEngine;

using DALRITRO.Utilities;

public class GFB_DipperDamager : MonoBehaviour, IVehicleDamager
{
    [SerializeField]
    private Collider2D _collider;

    public event Action onVehicleHit;

    Transform IVehicleDamager.transform         => base.transform;
    public DamagerType      damagerType         => DamagerType.BearDipper;
    public DamagerGroup     damagerGroup        => DamagerGroup.Single;
    public bool         state               
    {
        get => _collider.enabled;
        set => _collider.enabled = value;
    }

    private void OnEnable()
    {
        _collider.enabled = true;
    }

    private void OnDisable()
    {
        _collider.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            // Turned off before the event is raised, so further contacts don't re-trigger it.
            _collider.enabled = false;
            onVehicleHit.InvokeSafe();
        }
    }
}
