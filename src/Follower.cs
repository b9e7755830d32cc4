/*
 * Base for sprites that chase a navigator transform; Init sets the target, speed, looks and cached
 * transform, and must run before subclasses move.
 */
using UnityEngine;

public class Follower : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _spriteRenderer;
    protected float _normMoveSpeed;
    protected Transform _navigatorTransform;
    protected Transform _selfTransform;

    public void Init(Transform navigatorTransform, float normMoveSpeed, Sprite sprite, Color color, int orderInLayer)
    {
        _navigatorTransform = navigatorTransform;
        _normMoveSpeed = normMoveSpeed;
        _spriteRenderer.color = color;
        _spriteRenderer.sprite = sprite;
        _spriteRenderer.sortingOrder = orderInLayer;
        _selfTransform = transform;
    }
}
