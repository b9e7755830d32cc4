/*
 * Fires a projectile at the nearest volcano ahead of the car. Init caches the transform and the
 * volcano visibility list. Use waits for the holder's launch event, and OnLaunch then unsubscribes
 * itself, picks and locks a target and pops a projectile for it.
 */
using UnityEngine;

public class VolcanoModificator : BaseQuestCannonModificator<VolcanoProjectile, VolcanoModificatorPreset>
{
    [SerializeField] private VolcanoModificatorPreset _preset;

    private Transform _transform;
    private Quests.ObstacleVisibility<Quests.VolcanoesInternal.Volcano> _visibility;

    public override ModificatorName type { get { return ModificatorName.Suction; } }
    protected override VolcanoModificatorPreset preset { get { return _preset; } }

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);

        _transform = transform;
        _visibility = Quests.ObstacleVisibility<Quests.VolcanoesInternal.Volcano>.I;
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
    private Quests.VolcanoesInternal.Volcano FindTarget()
    {
        Quests.VolcanoesInternal.Volcano result = null;

        float nearestDistance = float.MaxValue;
        // Among available volcanoes that are not locked on, the smallest non-negative x gap wins.
        // With the car at x 10 and volcanoes at 8, 15 and 30, the gaps are -2, 5 and 20, so the
        // volcano at 15 is chosen.
        foreach (var quest in _visibility)
        {
            if (!quest.isAvailable || quest.isLockedOn)
            {
                continue;
            }

            // Signed x gap: volcanoes behind the car give negative values and are skipped.
            float distance = quest.target.position.x - _transform.position.x;
            if (distance >= 0f && distance < nearestDistance)
            {
                nearestDistance = distance;
                result = quest;
            }
        }

        // Only the winner is locked, which leaves the others free for later shots. When none
        // qualifies, null is returned and the projectile gets a null transform.
        if (null != result)
        {
            result.LockOn();
        }

        return result;
    }
}
