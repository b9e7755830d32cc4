/*
 * Trigger that classifies entering colliders by tag and passes the result to the callback from
 * Init: false for VehicleBody, true for Goat, and no call for other colliders. state enables or
 * disables the collider.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;
public class SundewVehicleTrigger : MonoBehaviour
{
    [SerializeField] private Collider2D _trigger;
    private Action<bool>                _onVehicleCallback;
    public bool state { get { return _trigger.enabled; } set { _trigger.enabled = value; } }

    public void Init(Action<bool> onVehicleCallback)
    {
        _onVehicleCallback = onVehicleCallback;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        switch (GetHitType(other))
        {
            case HitType.Unsafe:
                _onVehicleCallback.InvokeSafe(false);
                break;
            case HitType.Safe:
                _onVehicleCallback.InvokeSafe(true);
                break;
        }
    }

    private static HitType GetHitType(Component component)
    {
        if (component.CompareTag("VehicleBody")) return HitType.Unsafe;
        if (component.CompareTag("Goat"))        return HitType.Safe;
        return HitType.None;
    }

    /// <summary>
    /// None falls through the switch in OnTriggerEnter2D, so untagged contacts invoke nothing.
    /// </summary>
    private enum HitType { Unsafe, Safe, None }
}
