/*
 * Reports vehicle contact to one callback. Init stores the callback, state enables or disables the
 * collider found on this object in Awake, and each trigger entry by a collider tagged
 * "VehicleBody" invokes the callback through DelegateUtility.InvokeSafe.
 */
using DALRITRO.Utilities;

using UnityEngine;

/// <summary>
/// Reports when trigger is entered by vehicle's body
/// </summary>
public class ChuchunyaVehicleTrigger : MonoBehaviour
{
    #region Variable Members

    private Collider2D _trigger;

    private System.Action _onVehicleHitCallback;

    #endregion


    #region Public Accessors

    public Collider2D trigger { get { return _trigger; } }

    public bool state { get { return _trigger.enabled; } set { _trigger.enabled = value; } }

    #endregion


    #region Monobehaviour

    void Awake()
    {
        _trigger = GetComponent<Collider2D>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Any other collider entering the trigger is ignored.
        if (other.CompareTag("VehicleBody"))
        {
            DelegateUtility.InvokeSafe(_onVehicleHitCallback);
        }
    }

    #endregion


    #region Public Methods

    public void Init(System.Action onVehicleHitCallback)
    {
        _onVehicleHitCallback = onVehicleHitCallback;
    }

    #endregion
}
