/*
 * A vehicle damager with three states: Awaiting and Inactive keep its collider off, and Active
 * turns it on. Init caches the transform and sets Awaiting, Place then moves the damager, and
 * setting Active arms it. A hit on a "VehicleBody" collider drops it to Inactive before raising
 * onVehicleHit, so it must be set Active again before it can hit again.
 */
using System;

using UnityEngine;

using DALRITRO.Utilities;

public class GFB_HitWaveDamager : MonoBehaviour, IVehicleDamager
{
    public enum State
    {
        Awaiting,
        Active,
        Inactive
    }

    [SerializeField]
    private Collider2D      _collider;

    [SerializeField]
    private float           _delay;

    private Transform       _transform;
    private State           _state;

    public event Action onVehicleHit;

    public float            delay               => _delay;
    Transform IVehicleDamager.transform         => base.transform;
    public DamagerType      damagerType         => DamagerType.BearHitWave;
    public DamagerGroup     damagerGroup        => DamagerGroup.Single;
    public State            state               
    {
        get => _state;
        set
        {
            // Stores the new value and switches on it in one step; every state sets the collider
            // explicitly.
            switch (_state = value)
            {
                case State.Active:
                    _collider.enabled = true;
                    break;

                case State.Awaiting:
                case State.Inactive:
                    _collider.enabled = false;
                    break;
            }
        }
    }
    public bool             isInactive          => State.Inactive == _state;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            state = State.Inactive;
            onVehicleHit.InvokeSafe();
        }
    }

    public void Init()
    {
        // Place uses this cached transform, so Init must run first.
        _transform = transform;
        state = State.Awaiting;
    }

    public void Place(Vector3 position)
    {
        _transform.position = position;
    }
}
