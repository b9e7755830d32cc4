/*
 * Calls a callback once when a collider tagged VehicleBody enters its 2D trigger.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class GFB_VehicleWakeUpTrigger : MonoBehaviour
{
    [SerializeField]
    private Collider2D _trigger;

    private Action _onVehicleCallback;

    public Collider2D trigger
    {
        get { return _trigger; }
    }

    public bool state
    {
        get { return _trigger.enabled; }
        set { _trigger.enabled = value; }
    }

    public void Init(Action onVehicleCallback)
    {
        _onVehicleCallback = onVehicleCallback;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            // The trigger is disabled before the callback, so no further entry fires it until
            // state is set back to true.
            _trigger.enabled = false;
            _onVehicleCallback.InvokeSafe();
        }
    }
}
