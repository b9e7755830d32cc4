/*
 * Relays 2D trigger contacts to listeners. Each entering collider is checked for a vehicle damager
 * and for a snowface exciter, and each match raises its own event, so one contact can raise both.
 * state switches the rigidbody's simulation on and off.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class BodyTriggerController : MonoBehaviour
{
    public event Action<IVehicleDamager> onDamagerHit;
    public event Action<ISnowfaceExciter> onSnowfaceExcite;

    private BaseVehicleController _vehicle;
    private Rigidbody2D _body;

    public BaseVehicleController vehicle => _vehicle;

    public bool state
    {
        get => _body.simulated;
        set => _body.simulated = value;
    }

    void Awake()
    {
        CaptureComponents();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        var damager = VehicleDamagerHelper.GetVehicleDamager(other);
        if(null != damager)
            onDamagerHit.InvokeSafe(damager);

        var snowfaceExciter = other.GetComponent<ISnowfaceExciter>();
        if(null != snowfaceExciter)
            onSnowfaceExcite.InvokeSafe(snowfaceExciter);
    }

    void CaptureComponents()
    {
        // The vehicle comes from a parent and the body from this object, both captured once in
        // Awake.
        _vehicle = GetComponentInParent<BaseVehicleController>();
        _body = GetComponent<Rigidbody2D>();
    }
}
