/*
 * Acts as a spawn placeholder for barrels. On spawn it takes a barrel from the shared BarrelPool,
 * places it at this obstacle's position, and then recycles itself at once, so only the pooled
 * barrel stays in the level.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class BarrelObstacle : BaseUsualObstacle
{
    [SerializeField]
    private BarrelObstaclePreset _preset;
    [SerializeField, Optional]
    private BaseAppliableSegmentGenerator _segmentGenerator;

    private BarrelPool _pool;

    public override BaseAppliableSegmentGenerator segmentGenerator
    {
        get { return _segmentGenerator; }
    }

    public override UsualObstacleType type
    {
        get { return UsualObstacleType.Barrel; }
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        InitPool();
    }

    private void InitPool()
    {
        var parent = transform.parent;

        var prefabs = _preset.barrelPrefabs;
        // One pooled instance per prefab, for example three prefabs give a pool of size three; the
        // pool is only built by the first caller.
        int size = _preset.barrelPrefabs.Length;

        _pool = BarrelPool.I;
        _pool.Init(size, prefabs, parent);
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);

        var barrel = _pool.Pop();
        barrel.OnSpawn(_transform.position);

        // Recycled straight after handing its position to the barrel, because this object only
        // places barrels.
        Recycle();
    }
}
