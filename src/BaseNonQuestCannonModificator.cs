/*
 * Cannon base that builds its projectiles during Init; subclasses can override
 * ProjectilesCondition to skip that step.
 */
using UnityEngine;

public abstract class BaseNonQuestCannonModificator<T, P> : BaseCannonModificator<T, P> where T : BaseCannonProjectile<T> where P : BaseCannonModificatorPreset<T>
{
    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);
        
        InitProjectiles( dispatcher, ProjectilesCondition);
    }

    /// <summary>
    /// The default allows projectile creation unconditionally.
    /// </summary>
    protected virtual bool ProjectilesCondition()
    {
        return true;
    }
}
