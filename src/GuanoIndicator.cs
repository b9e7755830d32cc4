/*
 * Runs a ring that fills while the vehicle stays in a trigger, then pulls a guano pickup into the
 * vehicle. Show moves the indicator from Hidden to Shown, and Fill starts the fill tween in
 * Filling. When that tween completes, the indicator enters Filled and starts the collect
 * coroutine, which reports success. Leaving the trigger while Filling reports failure and drains
 * the ring, and the drain ends in Restore, back to Hidden. Init must run first, as it caches the
 * callbacks, the vehicle and the pickup's default position and scale.
 */
using System;
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public partial class GuanoIndicator : MonoBehaviour
{
    private const float kFullAmount = 1f;
    private const float kEmptyAmount = 0f;
    
    // @formatter:off
    [SerializeField] private GuanoQuestPreset _preset;
    [SerializeField] private Collider2D       _trigger;
    [SerializeField] private SpriteRenderer   _guanoSprite;
    [SerializeField] private GraphicRing      _backgroundRing;
    [SerializeField] private GraphicRing      _indicatorRing;
    [SerializeField] private Transform        _collectTransform;
    [FormerlySerializedAs("_collectParticles")] [SerializeField] private ParticleSystem   _completeParticles;
    [SerializeField] private AudioSource      _fillAudio;
    [SerializeField] private AudioSource      _completeAudio;
    [SerializeField] private AudioSource      _collectAudio;
    // @formatter:on

    private      Action                       _onSuccess;
    private      Action                       _onFail;
    private      Tween                        _fillTween;
    private      State                        _state;
    private      Transform                    _vehicleTransform;
    private      BaseVehicleController        _vehicle;
    private      Vector3                      _defaultCollectablePos;
    private      Vector3                      _defaultCollectableScale;
    private      float                        _indicatorValue;
    private      Coroutine                    _collectCoroutine;

    public void Init(Action onSuccess, Action onFail)
    {
        _onSuccess               = onSuccess;
        _onFail                  = onFail;
        _vehicle                 = BaseRaceManager.I.vehicle;
        _vehicleTransform        = _vehicle.transform;
        _defaultCollectablePos   = _collectTransform.localPosition;
        _defaultCollectableScale = _collectTransform.localScale;
    }

    public void Show()
    {
        // Ignored in every state but Hidden, and only Restore returns the indicator to Hidden.
        if (State.Hidden != _state) return;

        _state                  = State.Shown;
        _backgroundRing.fillAmount = kFullAmount;
    }
    
    public void Restore()
    {
        _state             = State.Hidden;
        _fillTween.KillSafe();
        _indicatorValue         = kEmptyAmount;
        _backgroundRing.fillAmount = kEmptyAmount;
        _indicatorRing.fillAmount  = kEmptyAmount;
        _collectTransform.localPosition = _defaultCollectablePos;
        _collectTransform.localScale    = _defaultCollectableScale;
        _guanoSprite.SetAlpha(kFullAmount);
        this.StopCoroutineSafe(ref _collectCoroutine);
    }

    public void Fill()
    {
        // Only a Shown indicator fills, so when both this component's trigger and the owner call
        // Fill, the first call starts the tween and the second does nothing.
        if (State.Shown != _state) return;

        _fillAudio.Play();
        
        _state      = State.Filling;
        _fillTween = TweenIndicatorValue(kFullAmount, _preset.fillTweenDuration, OnFill);
    }
    
    private void OnFill()
    {
        _state      = State.Filled;
        _collectCoroutine = StartCoroutine(CollectCoroutine());
        _completeParticles.Play();
        _fillAudio.Stop();
        _completeAudio.Play();
    }

    private void OnCollect()
    {
        _onSuccess.InvokeSafe();
        _collectAudio.Play();
        _indicatorRing.fillAmount = kEmptyAmount;
        _backgroundRing.fillAmount = 0f;
    }

    private IEnumerator CollectCoroutine()
    {
        var isCollected     = false;
        var initialDistance = Vector2.Distance(_collectTransform.position, _vehicleTransform.position);
        while (!isCollected)
        {
            // The step scales with the vehicle's horizontal velocity, so a stopped vehicle leaves
            // the pickup where it is.
            var moveSpeed = _vehicle.velocity.x * _preset.collectSpeedFactor * Time.deltaTime;
            _collectTransform.position =
                Vector2.MoveTowards(_collectTransform.position, _vehicleTransform.position, moveSpeed);
            var distanceToVehicle = Vector2.Distance(_collectTransform.position, _vehicleTransform.position);
            isCollected = distanceToVehicle < _preset.collectThreshold;
            AdjustScale(distanceToVehicle, initialDistance);
            yield return null;
        }

        OnCollect();
    }

    private void AdjustScale(float currentDistance, float initialDistance) 
    {
        // InverseLerp clamps to 0 at the start distance and 1 at the threshold: with
        // initialDistance 4, collectThreshold 0.5 and currentDistance 2.25, adjust is (2.25 - 4) /
        // (0.5 - 4) = 0.5, halfway between the default scale and collectScale.
        var adjust = Mathf.InverseLerp(initialDistance, _preset.collectThreshold, currentDistance);
        _collectTransform.localScale = Vector3.Lerp(_defaultCollectableScale, _preset.collectScale, adjust);
    }

    private void Empty()
    {
        // Once Filled, leaving the trigger no longer fails the run.
        if (State.Filling != _state) return;

        _fillAudio.Stop();
        _state      = State.Emptying;
        _onFail.InvokeSafe();
        _fillTween.KillSafe();
        // Drain time is proportional to the current fill, so the ring drains at a constant rate: a
        // ring at 0.4 with emptyTweenDuration 2 takes 0.8 seconds.
        var tweenDuration = _indicatorRing.fillAmount * _preset.emptyTweenDuration;
        _fillTween = TweenIndicatorValue(kEmptyAmount, tweenDuration, Restore);
    }
    
    private void UpdateIndicatorValue(float value)
    {
        _indicatorValue = value;
        // The sprite fades as the ring fills: a value of 0.25 gives alpha 0.75, and a full ring
        // makes the sprite invisible.
        _guanoSprite.SetAlpha(kFullAmount - _indicatorValue);
        _indicatorRing.fillAmount = _indicatorValue;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
            Fill();
    }
    
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
            Empty();
    }

    private float GetIndicatorValue() => _indicatorValue;

    private enum State
    {
        Hidden,
        Shown,
        Filling,
        Filled,
        Emptying
    }
}
