/*
 * Item whose spawn pops an item from MesaPool under the proxy's parent and spawns it at the same
 * point with the same path generator. The proxy then recycles itself at once.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class MesaProxyItem : EnvironmentItem
{
    public override float parallaxCompensationFactor { get { return 1.0f; } }
    public override float cameraDeadZone { get { return 0.64f; } }

    private Transform _parent;
    private MesaPool _pool;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _parent = _transform.parent;
        _pool = MesaPool.I;
    }

    public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
    {
        base.OnSpawn(point, pathGenerator);
        _pool.Pop(_parent).OnSpawn(point, pathGenerator);
        Recycle();
    }
}
