/*
 * Pooled object that can also be recycled through an optional RecyclerSlave trigger. On
 * instantiation it registers itself as the slave's owner. On pop it enables the slave's trigger.
 * On Recycle it disables that trigger, then pushes itself back to the pool.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Serialization;

public abstract class PoolRecyclable<T> : Poolable<T>, IRecyclable
    where T : PoolRecyclable<T>
{
    [SerializeField]
    [Optional, FormerlySerializedAs("_recyclerTrigger")]
    protected RecyclerSlave _recyclerSlave;

    public virtual void Recycle()
    {
        // The slave is optional, so every use checks it for null.
        if (null != _recyclerSlave)
        {
            // Disabling the trigger before pooling stops the object from reaching a RecyclerMaster
            // again while it sits in the pool.
            _recyclerSlave.state = false;
        }

        PushToPool();
    }

    public override void OnInstantiate()
    {
        InitRecyclerSlave();
    }

    public override void OnPop()
    {
        if (null != _recyclerSlave)
        {
            _recyclerSlave.state = true;
        }
    }

    private void InitRecyclerSlave()
    {
        if (null != _recyclerSlave)
        {
            _recyclerSlave.Init(this);
        }
    }
}
