/*
 * Fires a carrot projectile from a quest cannon at a visible fawn-carrot quest. Use hooks OnLaunch
 * onto the holder's launch event and then starts the holder, so the projectile leaves only when
 * the holder signals the launch. OnLaunch then picks and locks a target and pops a projectile from
 * the pool for it.
 */
using UnityEngine;

public class CarrotModificator : BaseQuestCannonModificator<CarrotProjectile, CarrotModificatorPreset>
{
    [SerializeField] private CarrotModificatorPreset _preset;

    private Quests.ObstacleVisibility<Quests.FawnCarrotQuest> _visibility;

    public override ModificatorName type { get { return ModificatorName.Carrot; } }
    protected override CarrotModificatorPreset preset { get { return _preset; } }

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);

        _visibility = Quests.ObstacleVisibility<Quests.FawnCarrotQuest>.I;
    }
    public override bool Use()
    {
        if (null == _holder)
        {
            return false;
        }

        // Each Use adds one subscription. The handler removes itself when it runs, so each
        // subscription yields a single launch.
        _holder.onLaunch += OnLaunch;
        _holder.Use();

        InformOnAnyUse();

        return true;
    }

    private void OnLaunch()
    {
        _holder.onLaunch -= OnLaunch;

        var quest = FindTarget();
        _pool.Pop().Launch(quest);
    }
    private Quests.FawnCarrotQuest FindTarget()
    {
        // The first visible quest that is neither locked on nor performed wins, and locking it
        // makes the next shot pick another. When no quest qualifies, null is returned and passed
        // to the projectile.
        foreach (var quest in _visibility)
        {
            if (!quest.isLockedOn && !quest.isPerformed)
            {
                quest.Lockon();
                return quest;
            }
        }

        return null;
    }
}
