/*
 * Acts as a permanent vehicle damager for a bridge abyss. When a vehicle body enters its box
 * trigger, the collider switches itself off and the callback from Init is raised. Init stores the
 * callback and calls Restore, which re-arms the collider for the next use.
 */
using System;

using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.BridgeInternal
{

public class BridgeAbyssDamager : MonoBehaviour, IVehicleDamager
{
    #region Fields
    [SerializeField] 
    private BoxCollider2D _collider = null;

    private Action _onVehicleHit = null;
    #endregion

    #region Properties
    public DamagerType damagerType
    {
        get { return DamagerType.BridgeAbyss; }
    }

    public DamagerGroup damagerGroup
    {
        get { return DamagerGroup.Permanent; }
    }

    Transform IVehicleDamager.transform
    {
        get { return transform; }
    }

    public BoxCollider2D collider
    {
        get { return _collider; }
    }
    #endregion

    #region Methods
	private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            // Disabling the collider first means the hit is reported only once until Restore runs
            // again.
            _collider.enabled = false;
            _onVehicleHit.InvokeSafe();
        }
    }

	public void Init(Action onVehicleHit)
    {
        _onVehicleHit = onVehicleHit;
        Restore();
    }

    public void Restore()
	{
		_collider.enabled = true;
	}
    #endregion
}

}
