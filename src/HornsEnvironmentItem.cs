/*
 * Pooled horns item, hidden while pooled, whose spawn sets the sprite and rotation from the
 * preset.
 */
using DALRITRO.Utilities;
using UnityEngine;

#pragma warning disable 649

public class HornsEnvironmentItem : EnvironmentItem
{
    [SerializeField] private SpriteRenderer _sprite;
    [SerializeField] private HornsPreset _preset;
    private Transform _root;
    
    private GameObject _gameObject;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _gameObject = gameObject;
        // Only the sprite's transform is rotated, so the root keeps the position set by the base
        // spawn.
        _root = _sprite.transform;
    }

    public override void OnPush()
    {
        base.OnPush();
        _gameObject.SetActive(false);
    }

    public override void OnPop()
    {
        base.OnPop();
        _gameObject.SetActive(true);
    }

    public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
    {
        base.OnSpawn(point, pathGenerator);
        _sprite.sprite = _preset.sprite;
        // Sets the world rotation, not the local one, so the parent's rotation does not change the
        // result.
        _root.rotation = _preset.rotation;
    }
}
