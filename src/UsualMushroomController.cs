/*
 * A plain collectable mushroom that is hittable as soon as it leaves the pool and spawns by moving
 * straight to the sampled point.
 */
using UnityEngine;

public class UsualMushroomController : BaseMushroomController<UsualMushroomController>
{
    public override void OnPop()
    {
        base.OnPop();
        _collider.enabled = true;
    }

    public override void Spawn(Vector2 point)
    {
        _transform.position = point;
    }
}
