/*
 * Trigger collider that runs the callback given to Init whenever a collider tagged VehicleBody
 * enters it. state switches detection on or off by enabling or disabling that collider.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using SC.Pools;
using SC.Pools.Factories;
using SC.Pools.Interfaces;
using DALRITRO.Utilities;

public class BeetleSlimeSquashTrigger : MonoBehaviour
{
    [SerializeField]
    private Collider2D _trigger;

    private System.Action _onVehicleCallback;

    public Collider2D trigger { get { return (_trigger); } }
    public bool state
    {
        get { return ((_trigger.enabled)); }
        set { _trigger.enabled = (value); }
    }

    public void Init(System.Action onVehicleCallback)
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
