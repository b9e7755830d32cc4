/*
 * Pooled sun ray that hides its sprite while pooled. Each spawn offsets the point, shows the
 * sprite, tints it and adds a sorting offset, all taken from the preset. Its parallax factor comes
 * from the preset whenever one is assigned.
 */
using UnityEngine;
using UnityEngine.Rendering;

#pragma warning disable 649

public class SunRay : EnvironmentItem
{
    public override float parallaxCompensationFactor
    {
        get
        {
            if (_preset)
            {
                return _preset.parallaxCompensationFactor;
            }

            return base.parallaxCompensationFactor;
        }
    }

    [SerializeField] protected SpriteRenderer _sprite;
    [SerializeField] protected SunRayPreset _preset;

    private SortingGroup _sortingGroup;
    private int _initSortingOrder;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _sortingGroup = GetComponent<SortingGroup>();
        if (_sortingGroup != null)
        {
            _initSortingOrder = _sortingGroup.sortingOrder;
        }
    }

    public override void OnPush()
    {
        base.OnPush();
        _sprite.enabled = false;
    }

    public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
    {
        // The Vector2 offset gains z 0: point (5, 1, 0) with offset (0.2, -0.5) becomes (5.2, 0.5,
        // 0).
        point += (Vector3) _preset.offset;

        base.OnSpawn(point, pathGenerator);
        _sprite.enabled = true;

        _sprite.color = _preset.color;

        if (_sortingGroup != null)
        {
            // Added to the cached initial order, so repeated spawns do not accumulate.
            _sortingGroup.sortingOrder = _initSortingOrder + _preset.localSortingOrder;
        }
    }
}
