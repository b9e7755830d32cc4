/*
 * Per-scene singleton wrapping one random component pool of barrels.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class BarrelPool : UnityAutoSingleton<BarrelPool, UnityAutoSingleton.MortalAspect>
{
    private RandomComponentPool<BaseObstacle> _pool;

    public void Init(int size, BarrelController[] prefabs, Transform root)
    {
        // Only the first Init builds the pool, so arguments from later calls are ignored.
        if (_pool == null)
        {
            _pool = new RandomComponentPool<BaseObstacle>(size, prefabs, root);
        }
    }

    public BarrelController Pop()
    {
        // The cast requires that every pooled object is a BarrelController, which Init ensures
        // through its prefab array.
        return (BarrelController)_pool.Pop();
    }
}
