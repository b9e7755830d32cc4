/*
 * A crystal variant with an aura and two lasers. Turning the wheel on adds it to the pattern and
 * plays the turn-on animation, and a wheel colour change switches on its primary laser and aura.
 * Sticking switches on the secondary laser instead of the base laser, and completing the Crow
 * constellation sticks that laser to the skull. Turning the wheel off plays the turn-off animation
 * and hides the aura.
 */
using System;
using UnityEngine;

public class KCE_MainCrystal : KCE_Crystal
{
    private const int kLasersStuckedCount = 2;

    private static readonly int
        kTurnOnTrigger = Animator.StringToHash("IsTurningOn"),
        kTurnOffTrigger = Animator.StringToHash("IsTurningOff");

    [SerializeField] private Animator _animator = null;
    [SerializeField] private KCE_Laser _secondaryLaser = null;
    [SerializeField] private KCE_Aura _aura = null;
    [SerializeField] private KCE_Skull _skull = null;

    private bool _isEnabled = false;

    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        UnSubcribe();
    }

    public override void Init(Action onStuckCallback)
    {
        base.Init(onStuckCallback);
        _aura.Init();
    }

    private void Subscribe()
    {
        KCE_WheelColorChange.wheelColorChanged += OnWheelColorChange;
        KCE_Pattern.onComplete += OnPatternComplete;
        KCE_WheelTurnOn.wheelTurnedOn += Enable;
        KCE_WheelTurnOff.wheelTurnedOff += Disable;
    }

    private void UnSubcribe()
    {
        KCE_WheelColorChange.wheelColorChanged -= OnWheelColorChange;
        KCE_Pattern.onComplete -= OnPatternComplete;
        KCE_WheelTurnOn.wheelTurnedOn -= Enable;
        KCE_WheelTurnOff.wheelTurnedOff -= Disable;
    }

    private void OnPatternComplete(KCE_Constellations.Constellation contsellation)
    {
        if (contsellation == KCE_Constellations.Constellation.Crow)
        {
            StuckWithSkull();
        }
    }

    private void OnWheelColorChange(KCE_Color color)
    {
        EnablePrimaryLaser();
        EnableAura();
    }

    public override void UpdateColor(KCE_Color color)
    {
        // Only the aura is recoloured; the crystal's sprite does not follow the wheel colour.
        _aura.UpdateColor(color);
    }

    public override bool CanStuck(KCE_Color color)
    {
        var canStuckByBase = base.CanStuck(color);
        // Besides the colour and stuck checks, the pattern must already hold more than two
        // elements, that is, at least three.
        return _pattern.elementCount > kLasersStuckedCount && canStuckByBase;
    }

    protected override void EnableLaser() => EnableSecondaryLaser();

    private void EnablePrimaryLaser()
    {
        // The guard keeps repeated colour changes from re-enabling a laser that is already on.
        if (!_laser.isEnabled) _laser.Enable();
    }

    private void EnableSecondaryLaser()
    {
        if (!_secondaryLaser.isEnabled) _secondaryLaser.Enable();
    }

    private void EnableAura()
    {
        if (!_aura.isEnabled) _aura.Enable();
    }

    private void StuckWithSkull()
    {
        _secondaryLaser.Stuck(_skull);
    }

    private void Enable()
    {
        AddCrystalToPattern();
        _animator.SetTrigger(kTurnOnTrigger);
    }

    private void Disable()
    {
        _animator.SetTrigger(kTurnOffTrigger);
        _aura.Disable();
        SetStuckTipPassive();
    }
}
