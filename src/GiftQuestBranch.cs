/*
 * One side branch of the gift tree. Enable shows a random sprite at the preset height and width,
 * sizes the collider to match and shifts it toward the branch's side. AttachBucket accepts one
 * bucket at a time, notifies the owner and returns an attach point clamped to the collider.
 * Disable hides the branch and detaches the bucket, firing the bucket's detach callback.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

public class GiftQuestBranch : MonoBehaviour
{
  [SerializeField] private SpriteRenderer _sprite = null;
  [SerializeField] private Transform _attachPoint = null;
  [SerializeField] private BoxCollider2D _collider = null;

  [SerializeField] private RawSpriteContainer _spritesContainer = null;

  private Transform _transform;

  private GiftQuestPreset.Tree _preset;

  private bool _isBucketAttached;
  private Action _onBucketDetach;
  private Action _onBucketAttach;

  public void Init(GiftQuestPreset preset, Action onBucketAttach)
  {
    _preset = preset.tree;
    _transform = transform;
    _onBucketAttach = onBucketAttach;
  }

  public void Enable(bool isLeft)
  {
    _sprite.enabled = true;
    _sprite.sprite = _spritesContainer.random;

    _collider.enabled = true;

    _transform.ReplaceLocalY(_preset.branchYPosition);

    Vector2 size = _sprite.size;
    size.x = _preset.branchXSize;
    _sprite.size = size;
    _collider.size = size;

    Vector2 offset = _collider.offset;
    // Offset x is half the width and is negated for the left side. A width of 2 gives an offset x
    // of 1 on the right or -1 on the left, so the collider extends outward from its pivot. The
    // whole offset, y included, is multiplied by the sign.
    int sign = isLeft ? -1 : 1;
    offset.x = size.x / 2.0f;
    _collider.offset = offset * sign;
  }

  public void Disable()
  {
    _sprite.enabled = false;
    _collider.enabled = false;

    DetachBucket();
  }

  public Transform AttachBucket(Vector3 bucketPos, Action onBucketDetach)
  {
    // While a bucket is attached, further buckets get null and the owner is not notified again.
    if (_isBucketAttached) return null;

    _isBucketAttached = true;

    DelegateUtility.InvokeSafe(_onBucketAttach);

    _onBucketDetach = onBucketDetach;

    return GetAttachPoint(bucketPos);
  }

  private void DetachBucket()
  {
    DelegateUtility.InvokeSafe(_onBucketDetach);
    _onBucketDetach = null;
    _isBucketAttached = false;
  }

  private Transform GetAttachPoint(Vector3 bucketPos)
  {
    Vector2 attachPos = Vector2.zero;

    // X is clamped into the collider's world bounds, so a bucket at x 5 with bounds 1 to 3
    // attaches at 3; Y is the branch's own height.
    attachPos.x = Mathf.Clamp(bucketPos.x, _collider.bounds.min.x, _collider.bounds.max.x);
    attachPos.y = _transform.position.y;

    _attachPoint.position = attachPos;

    return _attachPoint;
  }
}
