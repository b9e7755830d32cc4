/*
 * Reports whether any collider tagged "VehicleBody" overlaps this trigger. A contact count keeps
 * the flag true until the last such collider leaves. onVehicleEnter fires on every tagged enter,
 * not only the first. While the component is inactive, the count still changes but the flag and
 * the event are left alone.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

public class GFB_DipperVehicleTrigger : MonoBehaviour
{
    [SerializeField] private Collider2D _trigger;
    private bool _containsVehicle;
    private int _contactCounter;

    #region Properties

    public bool containsVehicle
    {
        get
        {
            return _containsVehicle;
        }
    }

    #endregion Properties

    // Events: -----------------------------------------------

    public event Action onVehicleEnter;

    // MonoBehaviour: ----------------------------------------

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            ++_contactCounter;

            if (isActiveAndEnabled)
            {
                _containsVehicle = _contactCounter > 0;
                DelegateUtility.InvokeSafe(onVehicleEnter);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            --_contactCounter;

            if (isActiveAndEnabled)
                _containsVehicle = _contactCounter > 0;
        }
    }
}
