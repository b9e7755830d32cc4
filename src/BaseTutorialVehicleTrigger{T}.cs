/*
 * Raises a static onEnter event the first time a vehicle body enters this trigger after each
 * enable. Statics exist once per closed generic type, so each subclass passed as T has its own
 * isEnabled switch and its own onEnter event.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public abstract class BaseTutorialVehicleTrigger<T> : BaseTutorialVehicleTrigger where T : BaseTutorialVehicleTrigger<T>
{
    private static bool _isEnabled = true;
    
    public static bool isEnabled
    {
        get => _isEnabled;
        set => _isEnabled = value;
    }

    public static event Action onEnter;
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (_isEnabled && !_isTriggered)
        {
            if (other.CompareTag("VehicleBody"))
            {
                var body = other.GetComponent<BodyTriggerController>();
                if (body != null)
                {
                    DelegateUtility.InvokeSafe(onEnter);
                    _isTriggered = true;
                }
            }
        }
    }
}
