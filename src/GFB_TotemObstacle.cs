/*
 * A wooden totem obstacle with a second trigger that reacts to the boss. That trigger is kept the
 * same size and offset as the totem's collider. When the boss enters it, both the boss trigger and
 * the pass trigger are switched off and the whole totem collapses.
 */
using Obstacles.TotemInternal;
using UnityEngine;

public class GFB_TotemObstacle : WoodenTotemObstacle
{
    [Header("GFB Spec.")]
    [SerializeField] private GFB_ObstacleBossTrigger _bossTrigger = null;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _bossTrigger.Init(OnBossTrigger);
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);
        // The boss trigger copies the collider shape after the base spawn, then both triggers are
        // re-enabled for the new use.
        RefreshTrigger();
        _bossTrigger.state = true;
        _passTrigger.state = true;
    }

    private void RefreshTrigger()
    {
        Vector2 offset = _collider.offset;
        Vector2 size = _collider.size;
        _bossTrigger.trigger.offset = offset;
        _bossTrigger.trigger.size = size;
    }

    void OnBossTrigger()
    {
        _bossTrigger.state = false;
        _passTrigger.state = false;
        CollapseAllParts();
    }

    protected override void FallParts(BaseTotemPart collapsedPart, float duration, int extraCount = 0)
    {
        base.FallParts(collapsedPart, duration, extraCount);
        // The collider shape is copied again after parts fall, so the boss trigger keeps matching
        // the collider.
        RefreshTrigger();
    }
}
