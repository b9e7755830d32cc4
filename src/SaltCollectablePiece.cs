/*
 * Animates one salt piece. Explode shows it and jumps it to a random nearby point while spinning;
 * it then flies to the vehicle's collect point, rescales toward collectScale when close, hides,
 * plays a sound and calls back. Init must come first. RestoreDefaults must run before a repeat
 * Explode, because a leftover _isCollected ends the collect loop at once.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SaltCollectablePiece : MonoBehaviour
{
    // @formatter:off
    [SerializeField] private SpriteRenderer        _spriteRenderer;
    [SerializeField] private RandomPitchAudioClipPlayer _collectAudio;
    // @formatter:on
    
    private SaltQuestPreset.CollectablesData.Collect  _collectData;
    private SaltQuestPreset.CollectablesData.Explode  _explodeData;
    private SaltQuestPreset                           _preset;
    private Transform                                 _selfTransform;
    private Transform                                 _vehicleCollectPoint;
    private Vector3                                   _defaultScale;
    private System.Action                             _onCollect;
    private int                                       _rotationDir;
    private bool                                      _isCollected;

    public void Init(SaltQuestPreset preset, Transform collectPoint, System.Action onCollect)
    {
        _selfTransform       = transform;
        _vehicleCollectPoint = collectPoint;
        _defaultScale        = _selfTransform.localScale;
        _collectData         = preset.collectablesData.collect;
        _explodeData         = preset.collectablesData.explode;
        _preset              = preset;
        _onCollect           = onCollect;
        UpdateSprite();
        EnableSpriteRenderer(false);
    }

    private void UpdateSprite()
    {
        if (null == _spriteRenderer)
            _spriteRenderer = GetComponent<SpriteRenderer>();
        _spriteRenderer.sprite = _preset.pilePieceSprite;
    }

    private void EnableSpriteRenderer(bool isEnabled)
    {
        _spriteRenderer.enabled = isEnabled;
    }

    public void Explode()
    {
        EnableSpriteRenderer(true);
        var currentPos  = _selfTransform.localPosition;
        var randomPoint = _explodeData.offsetRange.Random() + currentPos;
        // Duration is distance over speed: an offset of length 3 at moveSpeed 6 takes 0.5 seconds.
        var time        = Vector2.Distance(currentPos, randomPoint) / _explodeData.moveSpeed;
        // The spin direction is picked once per explosion and used by Rotate during both the jump
        // and the collect flight.
        _rotationDir = RandomUtility.minusOneOrOne;
        _selfTransform.DOLocalJump(randomPoint, _explodeData.force, 1, time)
                      .OnUpdate(Rotate)
                      .OnComplete(Collect);
    }

    public void RestoreDefaults()
    {
        // Only position, scale and the collected flag are reset. The rotation carries over, and
        // the renderer stays hidden until the next Explode enables it.
        _selfTransform.localPosition = Vector3.zero;
        _selfTransform.localScale    = _defaultScale;
        _isCollected                 = false;
    }
    
    private void Rotate()
    {
        // Degrees per frame are scaled by deltaTime, so the spin rate holds across frame rates.
        var rotateSpeed = _explodeData.rotateSpeed * _rotationDir * Time.deltaTime;
        _selfTransform.Rotate(Vector3.forward, rotateSpeed);
    }

    private void Collect()
    {
        StartCoroutine(CollectCoroutine());
    }

    private System.Collections.IEnumerator CollectCoroutine()
    {
        while (!_isCollected)
        {
            var moveSpeed = _collectData.speed * Time.deltaTime;
            _selfTransform.position = Vector2.MoveTowards(_selfTransform.position,
                                                          _vehicleCollectPoint.position, moveSpeed);
            var distanceToVehicle = Vector2.Distance(_selfTransform.position, _vehicleCollectPoint.position);
            AdjustScale(distanceToVehicle);
            Rotate();
            _isCollected = distanceToVehicle < _collectData.collectThreshold;
            yield return null;
        }

        _spriteRenderer.enabled = false;
        PlayCollectSound();
        _onCollect.InvokeSafe();
    }

    private void PlayCollectSound()
    {
        // The sound is optional, and a missing player just skips it.
        if (null == _collectAudio)
            return;
        
        _collectAudio.Play();
    }

    private void AdjustScale(float distance) 
    {
        // The scale stays at its default until the piece is within scaleChangeThreshold.
        if (distance > _collectData.scaleChangeThreshold)
            return;
        // 0 at scaleChangeThreshold and 1 at collectThreshold: with 2 and 0.2, a distance of 1.1
        // gives (1.1 - 2) / (0.2 - 2) = 0.5.
        var adjust = Mathf.InverseLerp(_collectData.scaleChangeThreshold, _collectData.collectThreshold, distance);
        _selfTransform.localScale = Vector3.Lerp(_defaultScale, _collectData.collectScale, adjust);
    }
}
