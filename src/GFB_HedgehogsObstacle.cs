/*
 * Boss-stage hedgehogs obstacle whose hedgehogs hop when a bear hit wave touches its boss trigger;
 * hull and dipper contacts are ignored.
 */
using BitStrap;
using UnityEngine;

public class GFB_HedgehogsObstacle : HedgehogsObstacle
{
    [Header("GFB Spec.")]
    [SerializeField] private GFB_ObstacleBossTrigger _bossTrigger;

    // PoolObject: -------------------------------------------

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _bossTrigger.Init(null, null, OnHitWaveTrigger);
    }

    // ---------------

    private void OnHitWaveTrigger()
    {
        HopHedgehogs();
    }
}
