/*
 * Poolable front bush slice that deactivates its cached GameObject when pushed and reactivates it
 * when popped. PushToPool returns it to its assigned pool and does nothing while no pool is set.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class OasisBush : FrontBushSurfaceSlice, IPoolable<OasisBush>
{
    private GameObject __gameObject;

    public IPool<OasisBush> pool { get; set; }

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        __gameObject = gameObject;
    }

    public override void OnPush()
    {
        base.OnPush();
        __gameObject.SetActive(false);
    }

    public override void OnPop()
    {
        base.OnPop();
        __gameObject.SetActive(true);
    }

    public override void PushToPool()
    {
        if (null != pool)
        {
            pool.Push(this);
        }
    }
}
