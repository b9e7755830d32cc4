/*
 * Shows a battery charge gauge that follows a BatteryModificator's progress. Init stores the owner
 * and its preset, caches the gauge's full height and starts UpdateCoroutine. Every frame while the
 * owner is in use, the coroutine maps progress through the preset curve and snaps it down to whole
 * segments. It resizes the filled sprite and moves the blinking sprite to the segment edge, tints
 * all three sprites from the gradient, and speeds the looping blink as progress nears the next
 * segment. OnDestroy kills the blink tween and stops the coroutine.
 */
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using DALRITRO.Utilities;

public class BatteryModificatorHolder : BaseModificatorHolder
{
    #region Fields

    private static readonly int kUseBoolHash = Animator.StringToHash("Use");
    private static readonly int kIsCompleteBoolHash = Animator.StringToHash("IsComplete");

    /// <summary>
    /// Upper bound for progress; segment ranges are clamped to it, and the blink sprite is hidden
    /// once it is reached.
    /// </summary>
    private const float kMaxProgress = 1.0f;

    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private SpriteRenderer _fullEnergy;
    [SerializeField]
    private SpriteRenderer _blinkEnergy;
    [SerializeField]
    private SpriteRenderer _completeGlow;
        
    private BatteryModificator _owner;
    private BatteryModificatorPreset _preset;
    private Transform _blinkEnergyTransform;
    private float _fullHeight;
    private Coroutine _updateCoroutine;
    private Tween _blinkTween;

    #endregion Fields

    #region Properties

    public override ModificatorHolder type
    {
        get { return ModificatorHolder.Battery; }
    }

    /// <summary>
    /// Write-only; it only forwards to the animator's IsComplete bool.
    /// </summary>
    public bool isComplete
    {
        set { _animator.SetBool(kIsCompleteBoolHash, value); }
    }

    #endregion Properties

    #region MonoBehaviour

    private void OnDestroy()
    {
        _blinkTween.KillSafe();

        this.StopCoroutineSafe(ref _updateCoroutine);
    }

    #endregion MonoBehaviour

    #region Methods

    /// <summary>
    /// Must be called before the holder is used, because the coroutine reads _owner and _preset
    /// from its first frame.
    /// </summary>
    public void Init(BatteryModificator owner)
    {
        _owner = owner;
        _preset = owner.preset;
        _fullHeight = _fullEnergy.size.y;
        _blinkEnergyTransform = _blinkEnergy.transform;

        _updateCoroutine = StartCoroutine(UpdateCoroutine());
    }

    public void Use()
    {
        _animator.SetBool(kUseBoolHash, true);
    }

    public void Unuse()
    {
        _animator.SetBool(kUseBoolHash, false);
    }

    private IEnumerator UpdateCoroutine()
    {
        Gradient colors = _preset.fillColors;
        AnimationCurve progressCurve = _preset.fillCurve;

        // Holds the bounds of the current segment and is only recomputed when the segment changes.
        FloatRange progressRange = new FloatRange();

        int segmentCount = _preset.segmentCount;

        FloatRange blinkSpeedRange = _preset.segmentBlinkSpeedRange;

        // Starts at -1, which no real segment value equals, so the first used frame always sizes
        // the sprites.
        float prevDiscreteProgress = -1.0f;

        // Fades the blink sprite to transparent over one second, looping without end; its speed is
        // later controlled only through timeScale.
        _blinkTween = _blinkEnergy
            .DOFade(0.0f, 1.0f)
            .SetEase(_preset.segmentBlinkCurve)
            .SetLoops(-1);
        while (true)
        {
            // When the owner is not in use nothing is updated, so the gauge keeps its last look.
            if (_owner.isUsed)
            {
                float linearProgress = _owner.progress;
                float evaluatedProgress = progressCurve.Evaluate(linearProgress);

                float segmentSize = 1.0f / segmentCount;
                // Example with 4 segments and evaluated progress 0.6: floor(2.4) = 2, so the
                // discrete value is 2 * 0.25 = 0.5.
                float discreteProgress = Mathf.Floor(evaluatedProgress * segmentCount) * segmentSize;
                // switch on discrete progress
                if (discreteProgress != prevDiscreteProgress)
                {
                    float height = discreteProgress * _fullHeight;

                    _fullEnergy.SetHeight(height);

                    _blinkEnergyTransform.ReplaceLocalY(height);

                    progressRange.min = discreteProgress;
                    // For 0.5 the range is 0.5 to 0.75. For a full 1.0, min(1.0, 1.25) keeps the
                    // range at 1.0 to 1.0.
                    progressRange.max = Mathf.Min(kMaxProgress, discreteProgress + segmentSize);

                    // The blink marks the segment being filled, so it is hidden once the last
                    // segment is reached.
                    _blinkEnergy.enabled = discreteProgress < kMaxProgress;

                    prevDiscreteProgress = discreteProgress;
                }

                Color color = colors.Evaluate(evaluatedProgress);

                _fullEnergy.color = color;
                _blinkEnergy.SetOpaque(color);
                _completeGlow.SetOpaque(color);

                // Position of the evaluated progress inside the current segment range, which picks
                // the blink speed from the preset range.
                float localProgress = progressRange.InverseLerp(evaluatedProgress);
                float blinkSpeed = blinkSpeedRange.Lerp(localProgress);

                _blinkTween.timeScale = blinkSpeed;
            }

            yield return null;
        }
    }

    #endregion Methods
}
