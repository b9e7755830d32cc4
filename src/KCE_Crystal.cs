/*
 * A laser-reactive crystal. When a laser of its default colour enters, it activates its tip, fades
 * its glow in and shakes harder; when the laser leaves, those effects are undone. Stuck marks it
 * stuck, stops shaking, turns its own laser on and adds itself to the pattern held by the
 * KCE_Manager singleton. It then runs the callback given to Init and plays a clip picked from the
 * pattern size. Init must run first because it captures the pattern and callback, and shaking uses
 * two looping sequences whose OnKill callbacks reset the shake transform to local zero.
 */
using System;
using DALRITRO;
using DALRITRO.Utilities;
using UnityEngine;
using DG.Tweening;
using BitStrap;
using TweenUtility = DALRITRO.Utilities.TweenUtility;

public class KCE_Crystal : MonoBehaviour, Challenges.KCE.IStuckable
{
    public Vector3 stuckPos => _stuckPoint.position;
    public KCE_Color defaultColor => _defaultColor;

    private const float kExtraShakeOffsetMultiplier = 2f;

    private static readonly Vector3 kPositionOffset = new Vector3(0.005f, 0, 0);
    private static readonly Vector3 kRotationOffset = new Vector3(0, 0, 2.5f);

    /// <summary>
    /// Extra shake doubles both offsets, giving 0.01 units sideways and 5 degrees around z.
    /// </summary>
    private static readonly Vector3 kExtraPositionOffset = kPositionOffset * kExtraShakeOffsetMultiplier;
    private static readonly Vector3 kExtraRotationOffset = kRotationOffset * kExtraShakeOffsetMultiplier;

    private const float kGlowHideAlpha = 0f;
    private const float kGlowShowAlpha = 1f;
    private const float kGlowAlphaTweenDuration = 0.5f;

    [SerializeField] protected Transform _shakeTransform = null;

    [SerializeField] protected KCE_Color _defaultColor = KCE_Color.Red;
    [SerializeField] protected KCE_Pattern.Elements _patternElement = KCE_Pattern.Elements.Red;

    [SerializeField] protected KCE_LaserColorsPreset _glowColorsPreset = null;
    [SerializeField] protected KCE_Laser _laser = null;

    [SerializeField] private Sprite[] _colorSprites = null;
    [SerializeField] protected SpriteRenderer _renderer = null;
    [SerializeField] protected SpriteRenderer _glowRenderer = null;
    [SerializeField] protected SingleSpriteRendererTip _stuckTip = null;

    [SerializeField] private Transform _stuckPoint = null;

    [SerializeField] protected AudioSource _audioSource = null;
    [SerializeField] protected AudioClip[] _stuckClips = null;

    protected bool _isStuck = false;
    protected bool _glowEnabled = false;

    protected DG.Tweening.Tween _glowTween = null;
    protected KCE_Pattern _pattern = null;
    protected Action _onStuckCallback = null;

    private Sequence _shakePosSequence = null;
    private Sequence _shakeRotSequence = null;

    private ShakeMod _shakeMode = ShakeMod.None;

    public virtual bool isStuck => _isStuck;
    public KCE_Pattern.Elements patternElement => _patternElement;

    public virtual void Init(Action onStuckCallback)
    {
        _pattern = UnitySemiSingleton<KCE_Manager>.I.pattern;

        _onStuckCallback = onStuckCallback;

        _stuckTip.Enable(true);

        ChangeGlowColor(_defaultColor);
        DisableGlow();
    }

    public virtual void Stuck()
    {
        _isStuck = true;

        StopShake();
        SetStuckTipPassive();
        EnableLaser();
        AddCrystalToPattern();

        // The callback runs after _isStuck is set, so any CanStuck check it makes for this crystal
        // returns false.
        _onStuckCallback();

        DisableGlow();

        PlayStuckSound();
    }

    public void Unstuck()
    {
        _isStuck = false;
    }

    /// <summary>
    /// Only stuck crystals take the wheel colour; an unstuck one keeps its sprite.
    /// </summary>
    public virtual void UpdateColor(KCE_Color color)
    {
        if (_isStuck) ChangeColor(color);
    }

    public virtual void SetDefaultState()
    {
        ChangeColor(_defaultColor);
        ChangeGlowColor(_defaultColor);
        DisableGlow();
    }

    protected void ChangeColor(KCE_Color color)
    {
        _renderer.sprite = _colorSprites[(int)color];
    }

    protected void ChangeGlowColor(KCE_Color color)
    {
        _glowRenderer.color = _glowColorsPreset[color].glowColor;
    }

    private void DisableGlow()
    {
        // Any running glow fade is killed first so two fades never compete for the alpha. Unlike
        // EnableGlow, this runs even when the glow is already off.
        TweenUtility.KillSafe(_glowTween, false);
        _glowTween = _glowRenderer
            .DOFade(kGlowHideAlpha, kGlowAlphaTweenDuration)
            .SetEase(Ease.Linear);

        _glowEnabled = false;
    }

    private void SwitchDefaultToExtraShake()
    {
        StopShake();
        Shake(true);
    }

    private void SwitchExtraToDefaultShake()
    {
        StopShake();
        Shake(false);
    }

    private void EnableGlow()
    {
        // The early return keeps a repeated LaserEnter from restarting a fade that is already
        // heading to full alpha.
        if (_glowEnabled) return;

        _glowEnabled = true;
        TweenUtility.KillSafe(_glowTween, false);

        _glowTween = _glowRenderer
            .DOFade(kGlowShowAlpha, kGlowAlphaTweenDuration)
            .SetEase(Ease.Linear);
    }

    [Button]
    public virtual void Shake(bool isExtraShake = false)
    {
        var chosenPosOffset = isExtraShake ? kExtraPositionOffset : kPositionOffset;
        var chosenRotOffset = isExtraShake ? kExtraRotationOffset : kRotationOffset;

        // Stopping the old sequences first lets their OnKill resets return the transform to zero
        // before the Make methods capture its rest pose, so a new shake never centres on a
        // mid-shake offset.
        StopShake();

        // A loop count of -1 repeats forever. With 0.025 the position cycle lasts 0.05 s, and with
        // 0.05 the rotation cycle lasts 0.1 s.
        _shakePosSequence = MakeShakePositionSequence(_shakeTransform, chosenPosOffset, 0.025f).SetLoops(-1);
        _shakeRotSequence = MakeShakeRotationSequence(_shakeTransform, chosenRotOffset, 0.05f).SetLoops(-1);

        _shakeMode = isExtraShake ? ShakeMod.Extra : ShakeMod.Default;
    }

    private void ResetToDefaultPosition()
    {
        _shakeTransform.localPosition = Vector3.zero;
    }

    private void ResetToDefaultRotation()
    {
        _shakeTransform.localEulerAngles = Vector3.zero;
    }

    public void StopShake()
    {
        TweenUtility.KillSafe(_shakePosSequence, false);
        TweenUtility.KillSafe(_shakeRotSequence, false);

        _shakeMode = ShakeMod.None;
    }

    private Sequence MakeShakePositionSequence(Transform shakeTransform, Vector3 offset, float shakeDuration)
    {
        var defaultPos = shakeTransform.localPosition;
        var forwardPos = defaultPos + offset;
        var backwardPos = defaultPos - offset;
        const Ease EASE = Ease.Linear;

        // Holds half of shakeDuration, so one pass goes half a duration out to +offset, a full
        // duration across to -offset and half back. With 0.025 that is 0.0125 + 0.025 + 0.0125 =
        // 0.05 s.
        var quarterShakeDuration = shakeDuration / 2f;
        var firstStep = DOTween.Sequence();
        firstStep.Append(shakeTransform.DOLocalMove(forwardPos, quarterShakeDuration)).SetEase(EASE);
        firstStep.Append(shakeTransform.DOLocalMove(backwardPos, shakeDuration)).SetEase(EASE);
        firstStep.Append(shakeTransform.DOLocalMove(defaultPos, quarterShakeDuration)).SetEase(EASE);

        // On kill the transform snaps to local zero rather than to the captured defaultPos.
        return firstStep.OnKill(ResetToDefaultPosition);
    }

    private Sequence MakeShakeRotationSequence(Transform shakeTransform, Vector3 offset, float shakeDuration)
    {
        var defaultPos = shakeTransform.localEulerAngles;
        var forwardPos = defaultPos + offset;
        var backwardPos = defaultPos - offset;
        const Ease EASE = Ease.Linear;

        var quarterShakeDuration = shakeDuration / 2f;
        var firstStep = DOTween.Sequence();
        firstStep.Append(shakeTransform.DOLocalRotate(forwardPos, quarterShakeDuration)).SetEase(EASE);
        firstStep.Append(shakeTransform.DOLocalRotate(backwardPos, shakeDuration)).SetEase(EASE);
        firstStep.Append(shakeTransform.DOLocalRotate(defaultPos, quarterShakeDuration)).SetEase(EASE);

        return firstStep.OnKill(ResetToDefaultRotation);
    }

    public void LaserEnter(KCE_Color laserColor)
    {
        // A stuck crystal ignores lasers, and a laser of another colour changes nothing here.
        if (_isStuck) return;

        if (CanStuck(laserColor))
        {
            SetStuckTipActive();
            EnableGlow();
            SwitchDefaultToExtraShake();
        }
    }

    public void LaserExit()
    {
        // Exit fades the glow and deactivates an active tip whether or not Enter did anything.
        DisableGlow();
        SetStuckTipPassive();
        UpdateShakeOnLaserExit();
    }

    private void UpdateShakeOnLaserExit()
    {
        // Extra shake drops back to normal shake, a normal shake stops, and None leaves the
        // crystal still.
        switch (_shakeMode)
        {
            case ShakeMod.Default:
                StopShake();
                break;
            case ShakeMod.Extra:
                SwitchExtraToDefaultShake();
                break;
        }
    }

    protected void SetStuckTipActive()
    {
        if (!_stuckTip.isActive) _stuckTip.SetActive();
    }

    protected void SetStuckTipPassive()
    {
        if (_stuckTip.isActive) _stuckTip.SetPassive();
    }

    /// <summary>
    /// A crystal sticks only to a laser of its default colour, and only once until Unstuck clears
    /// the flag.
    /// </summary>
    public virtual bool CanStuck(KCE_Color color) => _defaultColor == color && !isStuck;

    protected virtual void EnableLaser()
    {
        _laser.Enable();
    }

    protected void AddCrystalToPattern()
    {
        UnitySemiSingleton<KCE_Manager>.I.pattern.Add(this);
    }

    protected virtual void PlayStuckSound()
    {
        var chosenIndex = GetStuckedCrystalsClipIndex();
        _audioSource.clip = _stuckClips[chosenIndex];
        _audioSource.PlayIfHasClip();
    }

    private int GetStuckedCrystalsClipIndex()
    {
        // Subtracts two from the pattern size, and the last clip slot is decided separately. With
        // 5 clips and 6 elements, stuckedCount is 4, which equals Length - 1, so
        // GetClipForLastCrystal chooses. With 4 elements the index is 2.
        var stuckedCount = UnitySemiSingleton<KCE_Manager>.I.pattern.elementCount - 2;
        var isLast = stuckedCount == _stuckClips.Length - 1;

        if (isLast)
        {
            return GetClipForLastCrystal();
        }

        return stuckedCount;
    }

    private int GetClipForLastCrystal()
    {
        var isPatternCompleted = UnitySemiSingleton<KCE_Manager>.I.pattern.isCompleted;

        // For the last crystal, the final clip plays only when the pattern is completed; otherwise
        // the second-to-last plays. With five clips that is index 4 or 3.
        if (isPatternCompleted)
        {
            return _stuckClips.Length - 1;
        }
        return _stuckClips.Length - 2;
    }

    private enum ShakeMod
    {
        None,
        Default,
        Extra
    }
}
