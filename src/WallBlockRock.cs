/*
 * A pooled rock sprite placed by Setup. The pool hooks switch the object on when popped and off
 * when pushed. OnInstantiate must run before the other hooks, since they use the cached
 * references.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class WallBlockRock : Poolable<WallBlockRock>
{
    [SerializeField]
    private SpriteRenderer _sprite;

    private static readonly Vector3 kForward = Vector3.forward;

    private GameObject _gameObject;
    private Transform _transform;

    /// <summary>
    /// Caches gameObject and transform for the later pool and Setup calls.
    /// </summary>
    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _gameObject = gameObject;
        _transform = transform;
    }

    public override void OnPop()
    {
        _gameObject.SetActive(true);
    }

    public override void OnPush()
    {
        _gameObject.SetActive(false);
    }

    /// <summary>
    /// Only uniform size
    /// </summary>
    public void Setup(Sprite sprite, Vector2 position, float size, int sortOrder)
    {
        // A new tilt from -10 to 10 degrees is drawn on every call.
        var _rotationRange = new FloatRange(-10, 10);
        var spriteSize = sprite.SpriteSize();
        var spriteAvgSize = (spriteSize.x + spriteSize.y) * 0.5f;
        // Scales by the mean of the sprite's width and height. Example: a 2 by 4 sprite has mean
        // 3, so size 1.5 gives scale 0.5.
        var scale = size / spriteAvgSize;
        var angle = _rotationRange.Random();

        _sprite.sprite = sprite;
        _sprite.sortingOrder = sortOrder;
        _transform.position = position;
        _transform.localRotation = Quaternion.AngleAxis(angle, kForward);
        _transform.localScale = new Vector3(scale, scale, 1);
    }
}
