/*
 * Pooled background stone head that deactivates its GameObject while pooled and reactivates it
 * when popped. Each spawn applies the preset's rotation and sprite after the base positioning.
 */
using UnityEngine;

#pragma warning disable 649

public class BackStoneHead : EnvironmentItem
{
    [SerializeField] private SpriteRenderer _sprite;
    [SerializeField] private BackStoneHeadPreset _preset;

    public override void OnPush()
    {
        base.OnPush();
        gameObject.SetActive(false);
    }

    public override void OnPop()
    {
        base.OnPop();
        gameObject.SetActive(true);
    }

    public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
    {
        base.OnSpawn(point, pathGenerator);
        _transform.localRotation = _preset.rotation;
        _sprite.sprite = _preset.sprite;
    }
}
