/*
 * Fires a spray projectile at a visible rare-tree quest. Use subscribes OnLaunch to the holder's
 * launch event and then starts the holder. When the holder signals, OnLaunch unsubscribes itself,
 * picks and locks a target and pops a projectile for it.
 */
using UnityEngine;

public class SprayModificator : BaseQuestCannonModificator<SprayProjectile, SprayModificatorPreset>
{
    [SerializeField] private SprayModificatorPreset _preset;

    private Quests.ObstacleVisibility<Quests.RareTreeQuest> _treeVisibility;

    public override ModificatorName type { get { return ModificatorName.Spray; } }
    protected override SprayModificatorPreset preset { get { return _preset; } }

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);

        _treeVisibility = Quests.ObstacleVisibility<Quests.RareTreeQuest>.I;
    }
    public override bool Use()
    {
        if (null == _holder)
        {
            return false;
        }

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
    private Quests.RareTreeQuest FindTarget()
    {
        // The first visible quest that is neither locked on nor performed wins and is locked, so a
        // later shot moves on to another tree. With no match, null is returned and the projectile
        // is launched with a null transform.
        foreach (var quest in _treeVisibility)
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
