/*
 * Drives all crystals from wheel and pattern events, subscribing to static events in Awake and
 * unsubscribing in OnDestroy. It initialises every crystal with a callback and, on a wheel colour
 * change, recolours stuck crystals and sets shake state. It resets crystals when the wheel turns
 * off and drops mini crystals when certain constellations complete.
 */
using UnityEngine;

public class KCE_CrystalsManager : MonoBehaviour
{
    [SerializeField] private KCE_Crystal[] _crystals = null;
    [SerializeField] private KCE_MiniContainedCrystal[] _miniContainedCrystals = null;

    /// <summary>
    /// Holds the last wheel colour, used to refresh shake state after a crystal sticks. Until the
    /// first colour change it holds the enum's zero value.
    /// </summary>
    private KCE_Color _activeColor;

    private void Awake()
    {
        Subscribe();
        InitCrystals();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        KCE_WheelColorChange.wheelColorChanged += OnWheelColorChanged;
        KCE_WheelTurnOff.wheelTurnedOff += OnWheelTurnedOff;
        KCE_Pattern.onComplete += OnPatternComplete;
    }

    private void Unsubscribe()
    {
        KCE_WheelColorChange.wheelColorChanged -= OnWheelColorChanged;
        KCE_WheelTurnOff.wheelTurnedOff -= OnWheelTurnedOff;
        KCE_Pattern.onComplete -= OnPatternComplete;
    }

    private void InitCrystals()
    {
        for (int i = 0; i < _crystals.Length; ++i)
        {
            _crystals[i].Init(OnCrystalsStucked);
        }
    }

    private void OnPatternComplete(KCE_Constellations.Constellation constellation)
    {
        // Whale releases yellow minis and Snake releases blue ones; other constellations drop
        // nothing here.
        switch (constellation)
        {
            case KCE_Constellations.Constellation.Whale:
                DropMiniCrystal(KCE_Pattern.Elements.Yellow);
                break;

            case KCE_Constellations.Constellation.Snake:
                DropMiniCrystal(KCE_Pattern.Elements.Blue);
                break;
        }
    }

    private void DropMiniCrystal(KCE_Pattern.Elements element)
    {
        // Every contained crystal whose element matches drops, not only the first.
        for (int i = 0; i < _miniContainedCrystals.Length; ++i)
        {
            var miniCrystal = _miniContainedCrystals[i];
            if (miniCrystal.patternElement == element)
            {
                miniCrystal.DropMini();
            }
        }
    }

    private void OnWheelTurnedOff()
    {
        SetDefaultCrystalsState();
    }

    private void SetDefaultCrystalsState()
    {
        for (int i = 0; i < _crystals.Length; ++i)
        {
            // Resetting visuals, clearing the stuck flag and stopping the shake leave each crystal
            // ready to stick again.
            _crystals[i].SetDefaultState();
            _crystals[i].Unstuck();
            _crystals[i].StopShake();
        }
    }

    private void OnWheelColorChanged(KCE_Color color)
    {
        SetStuckCrystalsColor(color);
        SetCrystalsShakeState(color);
        // Stored after the shake update, which receives the colour directly.
        _activeColor = color;
    }

    private void SetStuckCrystalsColor(KCE_Color color)
    {
        for (int i = 0; i < _crystals.Length; ++i)
        {
            _crystals[i].UpdateColor(color);
        }
    }

    public void SetCrystalsShakeState(KCE_Color currentColor)
    {
        for (int i = 0; i < _crystals.Length; ++i)
        {
            var crystal = _crystals[i];

            // Crystals that match the colour and are not stuck shake as a hint; all others stop.
            if (crystal.CanStuck(currentColor))
            {
                crystal.Shake();
            }
            else
            {
                crystal.StopShake();
            }
        }
    }

    private void OnCrystalsStucked()
    {
        SetCrystalsShakeState(_activeColor);
    }
}
