/*
 * Boss-stage random box that explodes on any boss contact, since hull, dipper and hit wave all
 * reach one handler. Each spawn re-arms the boss and pass triggers, and exploding disarms the boss
 * trigger, so a box reacts once per spawn.
 */
using BitStrap;
using UnityEngine;

public class GFB_RandomBoxObstacle : RandomBoxObstacle
{
    [Header("GFB Spec.")]
    [SerializeField] private GFB_ObstacleBossTrigger _bossTrigger;

    // PoolObject: ---------------------------------

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _bossTrigger.Init(OnBossTrigger);
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);
        _bossTrigger.state = true;
        _passTrigger.state = true;
    }

    // ---------------------------------------------

    private void OnBossTrigger()
    {
        Explode();
        // Disable pass trigger to prevent counting passed random box twice
        _passTrigger.state = false;
    }

    protected override void Explode()
    {
        base.Explode();
        _bossTrigger.state = false;
    }
}
