/*
 * Cannon base that builds projectiles during Init only when the current main quest exists and
 * names this modificator's type.
 */
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BaseQuestCannonModificator<T, P> : BaseCannonModificator<T, P> where T : BaseCannonProjectile<T> where P : BaseCannonModificatorPreset<T>
{
    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);
        
        InitProjectiles( dispatcher, ProjectilesCondition);
    }

    bool ProjectilesCondition()
    {
        var mainQuest = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I.mainQuest;
        // mainQuest is tested through its bool conversion; when this check fails, no holder or
        // pool is created.
        return mainQuest && (type == mainQuest.modName);
    }
}
