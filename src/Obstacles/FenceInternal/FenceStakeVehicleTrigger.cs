/*
 * Forwards trigger contacts from a vehicle body or a tornado boss hit trigger to the callback set
 * by Init. It also exposes the collider and its enabled state to the owner.
 */
using System;

using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.FenceInternal
{

public class FenceStakeVehicleTrigger : MonoBehaviour
{
    #region Fields
    [SerializeField]
    private Collider2D _trigger = null;

    private Action _onHit = null;
    #endregion


    #region Properties
    public Collider2D trigger
    {
        get { return _trigger; }
    }

    public bool state
    {
        get { return _trigger.enabled; }
        set { _trigger.enabled = value; }
    }
    #endregion


    #region Methods
    public void Init(Action onHit)
    {
        _onHit = onHit;
    }

    private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("VehicleBody") || other.CompareTag("TornadoBossHitTrigger"))
            _onHit.InvokeSafe();
	}
    #endregion
}

}
