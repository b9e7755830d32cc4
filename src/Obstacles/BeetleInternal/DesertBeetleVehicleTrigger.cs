/*
 * Relays a 2D trigger contact from an object tagged VehicleBody to the callback stored by Init.
 * The state property lets callers switch the collider on or off.
 */
using System;

using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.BeetleInternal
{

public class DesertBeetleVehicleTrigger : MonoBehaviour
{
    #region Fields
    [SerializeField]
    private Collider2D _trigger = null;

    private Action _onVehicleCallback = null;
    #endregion


    #region Properties
    /// <summary>
    /// Reads and writes the serialized collider's enabled flag, so turning it off stops further
    /// contacts.
    /// </summary>
    public bool state
    {
        get { return _trigger.enabled; }
        set { _trigger.enabled = value; }
    }
    #endregion


    #region Methods
    public void Init(Action onVehicleCallback)
    {
        _onVehicleCallback = onVehicleCallback;
    }

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("VehicleBody")) 
            _onVehicleCallback.InvokeSafe();
	}
    #endregion
}

}
