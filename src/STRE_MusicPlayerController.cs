/*
 * Drives a music-player pickup whose sound and sprite react to where it sits relative to the chu
 * transform, and which the player can grab. Play starts the clip and sets the active flag. While
 * active, Update recomputes the volume, spread and low-pass cutoff each frame from raycasts and
 * distance, and fades the sprite in or out. Touching the trigger (grab) or the manager's
 * leave-inside event clears the flag, so later audio changes come only from tweens. A grab also
 * plays a dialogue, switches the mixer snapshot and calls the callback given to Init.
 */
using System;
using DG.Tweening;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;

public class STRE_MusicPlayerController : MonoBehaviour {
    [Header("Control")]
    [SerializeField] private SpriteRenderer playerSprite;
    [SerializeField] private STRE_DialogueSystem _dialogueSystem;
    [SerializeField] private BaseDialogue _findingDialogue;
    [SerializeField] private STRE_AudioMixerController _audioMixerController;

    [Space(8f)]
    [Header("Audio")]
    [MinMaxRange(0f, 20000f)]
    [SerializeField] private FloatRange lowFreqRange = new FloatRange(3000f, 13000f);
    [MinMaxRange(0f, 128f)]
    [SerializeField] private FloatRange lowDistanceRange = new FloatRange(1f, 16f);
    /// <summary>
    /// Evaluated at 1 when the chu is at or inside the near distance bound and at 0 at or beyond
    /// the far bound; its output picks the cutoff between the scaled min and max.
    /// </summary>
    [SerializeField] private AnimationCurve lowFreqCutoffCurve = new AnimationCurve();
    [SerializeField] private float indirectCutoffFactor = 0.7f;
    [SerializeField] private float closeSpread = 90f;
    [SerializeField] private float maxVolume = 0.75f;
    [SerializeField] private float indirectVolumeFactor = 0.7f;
    [SerializeField] private float volumeFadeDuration = 3.5f;
    [SerializeField] private float grabbedVolume = 0.25f;

    [Header("Behaviour")]
    [SerializeField] private float _visibilityDistance = 0.5f;
    [SerializeField] private float _grabDuration = 0.75f;
    [SerializeField] private float _showDuration = 1f;
    [SerializeField] private float _floatingHeight = 0.175f;
    [SerializeField] private float _floatingAmplitude = 0.04f;
    [SerializeField] private float _floatingDuration = 2f;

    /// <summary>
    /// Starts true so the HideImmediately call in Start passes Hide's guard and really hides the
    /// sprite.
    /// </summary>
    private bool _isShown = true;
    private bool _isActive;
    private int _defaultLayerMask;
    private float _initialSpread;
    /// <summary>
    /// Target volume tweened by Play; UpdateVolume multiplies it by the current factor before
    /// writing it to the source.
    /// </summary>
    private float _volume;
    private float _cutoffFactor;
    private float _volumeFactor;
    private float _sourceSpread;
    private Transform _chuTransform;
    private Transform _spriteTransform;
    private AudioLowPassFilter _lowPassFilter;
    private AudioSource _audioSource;
    private Collider2D _trigger;
    private Sequence _floatSequence;
    private Action _onGrab;

    public bool isShown => _isShown;

    private void Awake() {
        CaptureComponents();
        Subscribe();
    }

    public void Init(Action onGrab) {
        _onGrab = onGrab;
    }

    private void CaptureComponents() {
        _lowPassFilter = GetComponent<AudioLowPassFilter>();
        _audioSource = GetComponent<AudioSource>();
        _trigger = GetComponent<Collider2D>();
        _defaultLayerMask = SmartTagsAndLayers.Layers.Default.Mask;
        // Stays off until Play, so the player cannot grab a silent, hidden player.
        _trigger.enabled = false;
        _initialSpread = _audioSource.spread;
        _spriteTransform = playerSprite.transform;
        _chuTransform = STRE_Manager.I.insideChu.chuTransform;
    }

    private void OnDestroy() {
        UnSubscribe();
    }

    private void Subscribe() {
        STRE_Manager.I.onLeaveInside += FadeSound;
    }

    private void UnSubscribe() {
        // Skips the manager once it is already torn down, as can happen during scene unload.
        if (!STRE_Manager.isDestroyed) {
            STRE_Manager.I.onLeaveInside -= FadeSound;
        }
    }

    private void Start() {
        InitFloatSequence();
        // The float sequence must already exist, since Show's completion restarts it.
        HideImmediately();
    }

    private void Update() {
        if (_isActive) {
            UpdateAudioFactors();
            UpdateVisibility();
            UpdateSpread();
            UpdateVolume();
            UpdateLowPassFilter();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player")) {
            // Set on the manager before OnGrabByHero runs its callback.
            STRE_Manager.I.insideChu.isMusicPlayerGrabbed = true;
            OnGrabByHero();
        }
    }

    public void SetPosition(Vector3 pos) {
        transform.localPosition = pos;
    }

    public void SetOrder(int order) {
        // The fixed offset of 10 keeps the sprite drawn above anything at the given order.
        playerSprite.sortingOrder = order + 10;
    }
    
    public void Play() {
        _isActive = true;
        _trigger.enabled = true;
        _audioSource.volume = 0f;
        // Sets a cutoff for the current distance before the clip restarts.
        UpdateLowPassFilter();
        _audioSource.Stop();
        _audioSource.Play();

        // Tweens the internal value, not the source volume, so the per-frame direct or indirect
        // factor still applies during the fade-in.
        DOTween.To(
            () => _volume, 
            x => _volume = x, 
            maxVolume, 
            volumeFadeDuration);
    }

    private void PresetLowFreqCutoffCurve() {
        lowFreqCutoffCurve.preWrapMode = WrapMode.Clamp;
        lowFreqCutoffCurve.postWrapMode = WrapMode.Clamp;
    }

    private void UpdateVisibility() {
        var visible = true;
        var directionToChu = _chuTransform.position - transform.position;

        // Shows only when the first Default-layer collider within the short visibility distance
        // toward the chu is tagged Player; any other result hides.
        var hit = Physics2D.Raycast(transform.position, directionToChu.normalized, _visibilityDistance, _defaultLayerMask);
        if (hit && hit.transform.CompareTag("Player")) {
            visible = false;
            Show();
        }

        if (visible) {
            Hide();
        }
    }

    private void UpdateAudioFactors() {
        _sourceSpread = _initialSpread;
        _cutoffFactor = indirectCutoffFactor;
        _volumeFactor = indirectVolumeFactor;

        var directionToChu = _chuTransform.position - transform.position;
        // A ray 1.2 times the distance can reach past the chu's centre, so a Player-tagged
        // collider around it can still be hit.
        var checkDistance = directionToChu.magnitude * 1.2f;

        var hit = Physics2D.Raycast(transform.position, directionToChu.normalized, checkDistance, _defaultLayerMask);
        if (hit && hit.transform.CompareTag("Player")) {
            _cutoffFactor = 1f;
            _volumeFactor = 1f;
            _sourceSpread = closeSpread;
        }
    }

    private void UpdateSpread() {
        _audioSource.spread = _sourceSpread;
    }

    private void UpdateVolume() {
        _audioSource.volume = _volume * _volumeFactor;
    }

    private void UpdateLowPassFilter() {
        var directionToChu = _chuTransform.position - transform.position;

        // Example: with the 1 to 16 range, a distance of 8.5 gives 0.5.
        var distanceLerp = MathExt.LerpClamp(directionToChu.magnitude, lowDistanceRange.min, lowDistanceRange.max, 1f, 0f);
        var curveFactor = lowFreqCutoffCurve.Evaluate(distanceLerp);

        var factoredMin = lowFreqRange.min * _cutoffFactor;
        var factoredMax = lowFreqRange.max * _cutoffFactor;
        // If the curve returns 0.5, a direct factor of 1 gives 8000 Hz and the indirect 0.7 gives
        // about 5600 Hz.
        var cutOff = MathExt.Lerp(factoredMin, factoredMax, curveFactor);
        _lowPassFilter.cutoffFrequency = cutOff;
    }

    private void HideImmediately() {
        Hide(0f);
    }

    private void Hide() {
        Hide(_showDuration);
    }

    private void Hide(float duration) {
        // Update calls Hide and Show every frame, so these guards stop the tweens from restarting
        // each frame.
        if (!_isShown) {
            return;
        }

        _isShown = false;
        // Kills any running show or float tweens so they do not fight the fade-out.
        playerSprite.DOKill();
        _spriteTransform.DOKill();
        _floatSequence.Pause();
        playerSprite.DOFade(0f, duration);
        _spriteTransform.DOLocalMoveY(0f, duration).SetEase(Ease.OutQuad);
    }

    private void Show() {
        if (_isShown) {
            return;
        }

        _isShown = true;
        playerSprite.DOKill();
        _spriteTransform.DOKill();
        playerSprite.DOFade(1f, _showDuration);
        // Floating starts only once the sprite reaches the floating height.
        _spriteTransform.DOLocalMoveY(_floatingHeight, _showDuration).SetEase(Ease.OutQuad).OnComplete(Float);
    }

    private void Float() {
        _spriteTransform.DOKill();
        _floatSequence.Restart();
    }

    private void InitFloatSequence() {
        var offset = _floatingHeight;
        var distance = _floatingHeight - _floatingAmplitude;

        // Loops forever between the floating height and that height minus the amplitude. With the
        // defaults it moves from 0.175 to 0.135 and back, 2 seconds per leg. It stays paused until
        // Float.
        _floatSequence = DOTween.Sequence().SetLoops(-1);
        _floatSequence
            .Append(_spriteTransform.DOLocalMoveY(distance, _floatingDuration).SetEase(Ease.InOutQuad))
            .Append(_spriteTransform.DOLocalMoveY(offset, _floatingDuration).SetEase(Ease.InOutQuad));
        _floatSequence.Pause();
    }

    private void OnGrabByHero() {
        // Clearing the flag stops Update from overwriting the volume and spread that CleanSound
        // tweens next.
        _isActive = false;
        _trigger.enabled = false;
        // The sprite shrinks and fades while it moves to just above the chu.
        var offset = new Vector3(0f, 0.07f, 0f);
        var movePosition = _chuTransform.position + offset;
        _floatSequence.Pause();
        playerSprite.DOKill();
        _spriteTransform.DOKill();
        playerSprite.DOFade(0f, _grabDuration);
        _spriteTransform.DOScale(0f, _grabDuration);
        _spriteTransform.DOMove(movePosition, _grabDuration);
        CleanSound();
        _dialogueSystem.PlayDialogue(_findingDialogue);
        _audioMixerController.SetPlayerGrabbedSnapshot();
        _onGrab?.Invoke();
    }

    private void CleanSound() {
        DOTween.To(
            () => _audioSource.spatialBlend,
            x => _audioSource.spatialBlend = x,
            0f,
            1f);
        _audioSource.DOFade(grabbedVolume, 1f);
    }

    private void FadeSound() {
        // Cleared first so Update does not override the three-second fade-out.
        _isActive = false;
        _audioSource.DOFade(0f, 3f);
    }
}
