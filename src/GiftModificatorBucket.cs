/*
 * A pooled gift bucket that is thrown, and then either hangs on a quest branch or drops and
 * returns to the pool. Throw detaches it and sends it in a jump to a surface point ahead, spinning
 * the rotator each update in a random direction. If it enters a QuestObstacle whose
 * GiftQuestBranch gives back an attach point, the throw stops. The bucket is parented there, the
 * rotator turns back to zero, then the bucket spins several turns and swings. If the throw ends
 * without a branch, it plays particles and the drop sound, hides itself, and returns to the pool
 * once the particles stop. OnPush undoes all changes to parent, pose and visibility.
 */
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using DALRITRO.Utilities;
using SmartTags = SmartTagsAndLayers.Tags;

public class GiftModificatorBucket : PoolRecyclable<GiftModificatorBucket>
{
    #region Fields

    [SerializeField]
    private SpriteRenderer _sprite;
    [SerializeField]
    private Collider2D _collider;
    [SerializeField]
    private GiftModificatorPreset _preset;
    [SerializeField]
    private ParticleSystem _particles;
    [SerializeField]
    private AudioSource _throwAudio;
    [SerializeField]
    private AudioSource _dropAudio;
    [SerializeField]
    private AudioSource _attachAudio;

    [SerializeField]
    private Transform _rotator;
    private Transform _transform;
    /// <summary>
    /// Parent at instantiation, restored by OnPush after an attach or throw moved the bucket.
    /// </summary>
    private Transform _defaultParent;

    private Tween _throwTween;
    /// <summary>
    /// Either -1 or 1, picked for each throw and reused for the throw spin, the attach rotation,
    /// the spin loops and the swing.
    /// </summary>
    private int _throwRotateDir;

    #endregion Fields

    #region PoolRecyclable

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _transform = transform;
        _defaultParent = _transform.parent;
    }

    public override void OnPop()
    {
        _sprite.enabled = true;
        _throwAudio.Play();
        _collider.enabled = true;
    }

    public override void OnPush()
    {
        _sprite.enabled = false;
        _collider.enabled = false;
        _transform.SetParent(_defaultParent);
        _transform.ResetLocal();
        _rotator.localEulerAngles = Vector3.zero;
    }

    #endregion PoolRecyclable

    #region MonoBehavior

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(SmartTags.QuestObstacle))
        {
            GiftQuestBranch branch = other.GetComponent<GiftQuestBranch>();
            if (null != branch)
            {
                // PushToPool is handed over so the branch can return the bucket later. A null
                // point means the branch did not accept it, and the throw carries on.
                Transform point = branch.AttachBucket(_transform.position, PushToPool);
                if (null != point)
                {
                    // Stops the jump so OnThrowComplete cannot run and push an attached bucket
                    // back to the pool.
                    _throwTween.KillSafe();

                    _attachAudio.Play();

                    Attach(point);
                }
            }
        }
    }

    #endregion MonoBehavior

    #region Methods

    private void Attach(Transform point)
    {
        _transform.SetParent(point);
        _transform.ResetLocal();

        // determine rotate direction to hit 0 in 360
        float from = _rotator.localEulerAngles.z;
        // Example: an angle of 300 is not upper, so the distance is 60 and dirSign is 1, meaning
        // rotate forward to reach 360.
        bool upper = from < 180.0f;

        float distance = upper ? from : 360.0f - from;

        int dirSign = (upper ? -1 : 1);
        // If the throw spin already turns the way of the shorter arc, the Fast mode is used;
        // otherwise FastBeyond360 is passed instead.
        RotateMode mode = _throwRotateDir == dirSign ? RotateMode.Fast : RotateMode.FastBeyond360;

        // At a spin speed of 120 degrees per second, a 60 degree distance takes 0.5 seconds.
        float duration = distance / _preset.spinData.speed;

        _rotator.DOLocalRotate(Vector3.zero, duration, mode).SetEase(Ease.Linear).OnComplete(Spin);
    }

    private void Spin()
    {
        var data = _preset.spinData;
        // Duration of each 360 degree loop; with count 2 and speed 360 each loop takes 2 seconds,
        // repeated twice.
        float duration = data.count * 360.0f / data.speed;

        _transform.DORotate(new Vector3(0.0f, 0.0f, 360.0f * _throwRotateDir), duration, RotateMode.FastBeyond360)
            .SetEase(Ease.Linear)
            .SetLoops(data.count)
            .OnComplete(Swing);
    }

    private void Swing()
    {
        var data = _preset.swingData;
        // The swing side follows the throw direction, with elasticity fixed at 1.
        _transform.DOPunchRotation(data.strength * _throwRotateDir, data.duration, data.vibrato, 1.0f);
    }

    public void Throw(Vector2 throwPosition)
    {
        var data = _preset.throwData;

        // Detached from the holder so the jump moves in world space, independent of the vehicle.
        _transform.SetParent(null);
        _transform.SetPositionAndRotation(throwPosition, Quaternion.identity);

        throwPosition.x += data.offset.x;
        // The landing point is the launch point moved by the x offset, then passed by reference to
        // the surface sample, which can change it.
        SurfaceHelper.Sample(ref throwPosition, true);

        _throwRotateDir = RandomUtility.minusOneOrOne;
        // The y offset is used as the jump height, with a single jump over the preset duration.
        _throwTween = _transform.DOJump(throwPosition, data.offset.y, 1, data.duration)
            .SetEase(data.curve)
            .OnUpdate(Rotate)
            .OnComplete(OnThrowComplete);
    }

    private void OnThrowComplete()
    {
        _particles.Play();
        _dropAudio.Play();
        _sprite.enabled = false;

        StartCoroutine(PushToPoolCoroutine());
    }

    private IEnumerator PushToPoolCoroutine()
    {
        // Waits for the particles to finish before returning to the pool, since OnPush moves and
        // resets the bucket.
        while (_particles.isPlaying)
            yield return null;

        PushToPool();
    }

    private void Rotate()
    {
        // Degrees per second times the frame time, signed by the throw direction.
        _rotator.Rotate(Vector3.forward, _preset.throwData.angularSpeed * _throwRotateDir * Time.deltaTime);
    }

    #endregion Methods
}
