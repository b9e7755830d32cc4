/*
 * Bush that hides its sprite while pooled and shows it on spawn.
 */
using UnityEngine;

#pragma warning disable 649

public class MidBush : EnvironmentItem
{
    [SerializeField] protected SpriteRenderer _sprite;
    [SerializeField] protected MidBushPreset _preset;

    public override void OnPush()
    {
        base.OnPush();
        _sprite.enabled = false;
    }

    public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
    {
        // Raised before the base call so the base places the bush at the offset: y 2 with height
        // 0.3 gives 2.3.
        point.y += _preset.height;
        base.OnSpawn(point, pathGenerator);
        _sprite.enabled = true;
    }
}
