/*
 * Runs a pooled quest in which holding scissors over the mint fills a ring. A full ring marks
 * success and flies the collectable into the vehicle, where Perform is called. Entering the
 * trigger starts or resumes the fill, and leaving before it is full drains the ring and marks
 * failure. The end of the drain resets the animator, rings and collectable, while _isFilled locks
 * the outcome once full until OnPush clears it.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class MintQuest : BaseQuestObstacle
{
    private static readonly int   kIdleStateHash      = Animator.StringToHash("Idle");
    private static readonly int   kCollectTriggerHash = Animator.StringToHash("IsCollecting");
    private static readonly int   kCatchTriggerHash   = Animator.StringToHash("IsCatching");
    private const           float kFullAmount         = 1f;
    private const           float kEmptyAmount        = 0f;

    // @formatter:off
    [SerializeField] private Animator                       _animator;
    [SerializeField] private MintQuestPreset                _preset;
    [SerializeField] private GraphicRing                    _indicatorRing;
    [SerializeField] private GraphicRing                    _backgroundRing;
    [SerializeField] private AudioSource                    _completeAudio;
    [SerializeField] private AudioSource                    _collectAudio;
    [SerializeField] private Transform                      _collectable;
    [SerializeField] private ParticleSystem                 _completeParticles;
    // @formatter:on

    private Vector3                       _defaultCollectablePos;
    private Vector3                       _defaultCollectableScale;
    private Transform                     _vehicleTransform;
    private BaseVehicleController         _vehicle;
    private Coroutine                     _collectCoroutine;
    private Tween                         _fillTween;
    private bool                          _isFilled;
    private GameObject                    _gameObject;
    /// <summary>
    /// Fetched from the first scissors collider that enters and reused for every later enter and
    /// exit.
    /// </summary>
    private SustainedScissorsModificatorHolder _scissorsModificator;
    
    public override QuestName questName => QuestName.SW_Mint;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _defaultCollectablePos   = _collectable.localPosition;
        _defaultCollectableScale = _collectable.localScale;
        _vehicle                 = BaseRaceManager.I.vehicle;
        _vehicleTransform        = _vehicle.transform;
        _gameObject              = base.gameObject;
    }

    public override void OnPush()
    {
        base.OnPush();
        Restore();
        _isFilled     = false;
        _gameObject.SetActive(false);
    }

    public override void OnPop()
    {
        base.OnPop();
        _gameObject.SetActive(true);
    }

    public void StartFill()
    {
        // After a full ring, further entries are ignored until OnPush.
        if (_isFilled)
            return;
        _fillTween.KillSafe();
        // Killing first lets a re-entry cancel a drain. The new tween starts from the current fill
        // but still runs the full fillDuration, so from 0.5 with fillDuration 2 the ring needs 2
        // more seconds.
        _fillTween = TweenIndicatorValue(kFullAmount, _preset.fillDuration, OnFillComplete);
        _backgroundRing.fillAmount = kFullAmount;
        _animator.SetTrigger(kCollectTriggerHash);
    }
    
    private Tween TweenIndicatorValue(float targetValue, float duration, TweenCallback onComplete)
    {
        // Linear tween of the indicator ring's fill, starting from its value when the tween starts
        // and ending with onComplete.
        return  DOTween.To(() => _indicatorRing.fillAmount,
                               x => _indicatorRing.fillAmount = x,
                               targetValue, duration)
                       .SetEase(Ease.Linear)
                       .OnComplete(onComplete);
    }

    private void OnFillComplete()
    {
        // Set first so that StartFill and StopFill ignore all later trigger events.
        _isFilled      = true;
        _completeParticles.Play();
        _completeAudio.Play();
        _backgroundRing.fillAmount = kEmptyAmount;
        _collectCoroutine            = StartCoroutine(CollectCoroutine());
        _animator.SetTrigger(kCatchTriggerHash);
        
        _passState = QuestObstaclePassState.Success;
    }

    public void StopFill()
    {
        if (_isFilled)
            return;
        _fillTween.KillSafe();
        // Drain time is proportional to the current fill, giving a constant drain rate: 0.6 filled
        // with emptyDuration 1.5 drains in 0.9 seconds.
        var tweenDuration = _indicatorRing.fillAmount * _preset.emptyDuration;
        _fillTween = TweenIndicatorValue(kEmptyAmount, tweenDuration, Restore);
        // Failure is set now, but a re-entry that completes the fill overwrites it with Success.
        _passState = QuestObstaclePassState.Failure;
    }
    
    /// <summary>
    /// Called when a drain finishes and from OnPush. It also stops the collect coroutine, so a
    /// collect run still in progress is cancelled.
    /// </summary>
    private void Restore()
    {
        _fillTween.KillSafe();
        _animator.PlayDefaults(kIdleStateHash);
        _backgroundRing.fillAmount = kEmptyAmount;
        _indicatorRing.fillAmount  = kEmptyAmount;
        _collectable.localPosition = _defaultCollectablePos;
        _collectable.localScale    = _defaultCollectableScale;
        this.StopCoroutineSafe(ref _collectCoroutine);
    }

    private IEnumerator CollectCoroutine()
    {
        var isCollected     = false;
        var initialDistance = Vector2.Distance(_collectable.position, _vehicleTransform.position);
        while (!isCollected)
        {
            // The step scales with the vehicle's horizontal velocity. The loop ends once the
            // collectable is within collectThreshold, and initialDistance anchors the scale
            // interpolation.
            var moveSpeed = _vehicle.velocity.x * _preset.collectSpeedFactor * Time.deltaTime;
            _collectable.position =
                Vector2.MoveTowards(_collectable.position, _vehicleTransform.position, moveSpeed);
            var distanceToVehicle = Vector2.Distance(_collectable.position, _vehicleTransform.position);
            isCollected = distanceToVehicle < _preset.collectThreshold;
            AdjustScale(distanceToVehicle, initialDistance);
            yield return null;
        }

        OnCollect();
    }

    private void OnCollect()
    {
        _collectAudio.Play();
        Perform();
        _indicatorRing.fillAmount = kEmptyAmount;
    }

    private void AdjustScale(float currentDistance, float initialDistance) 
    {
        // Clamped to 0 at the start distance and 1 at the threshold: initialDistance 3, threshold
        // 0.5 and current 1.75 give 0.5, halfway to collectScale.
        var adjust = Mathf.InverseLerp(initialDistance, _preset.collectThreshold, currentDistance);
        _collectable.localScale = Vector3.Lerp(_defaultCollectableScale, _preset.collectScale, adjust);
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("SustainedScissors"))
            return;

        if (null == _scissorsModificator)
            _scissorsModificator = other.GetComponent<SustainedScissorsModificatorHolder>();
        _scissorsModificator.MarkAsCuttingMint();
        StartFill();
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (!other.CompareTag("SustainedScissors"))
            return;
        
        _scissorsModificator.Unuse();
        StopFill();
    }
}
