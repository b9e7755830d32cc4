/*
 * Collects the crystals the player adds and compares them, in order, against the current pattern
 * preset, which advances Snake → Whale → Crow. When the collected sequence matches the preset
 * exactly, the static onComplete event fires with that preset's constellation. Snake and Whale
 * then switch to the next preset, while Crow sets isCompleted. The collected list is only emptied
 * when the wheel turn-off animator state raises wheelTurnedOff, so each attempt after that starts
 * from an empty sequence.
 */
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

public class KCE_Pattern : MonoBehaviour
{
    public enum Elements
    { 
        Pink,
        Yellow,
        Green,
        Blue,
        YellowMini,
        GreenMini,
        /// <summary>
        /// Red shares Pink's underlying value, so a preset element of Red matches a Pink crystal
        /// and the reverse.
        /// </summary>
        Red = Pink
    }

    [SerializeField]
    private KCE_PatternPreset _snake;
    [SerializeField]
    private KCE_PatternPreset _whale;
    [SerializeField]
    private KCE_PatternPreset _crow;

    private KCE_PatternPreset _currentPatternPreset;
    private List<KCE_Crystal> _crystals = new List<KCE_Crystal>();

    public static event System.Action<KCE_Constellations.Constellation> onComplete;

    public bool isCompleted
    { get; private set; }

    public int elementCount
    { get { return _crystals.Count; } }

    private void Awake()
    {
        Subscribe();
        SetDefaultPreset();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        KCE_WheelTurnOff.wheelTurnedOff += OnWheelTurnedOff;
    }

    private void Unsubscribe()
    {
        KCE_WheelTurnOff.wheelTurnedOff -= OnWheelTurnedOff;
    }

    private void OnWheelTurnedOff()
    {
        Clear();
    }

    public void Add(KCE_Crystal crystal)
    {
        // A null crystal is not stored, but the pattern is still checked.
        if (crystal != null)
        {
            _crystals.Add(crystal);
        }

        CheckPattern();
    }

    private void Clear()
    {
        _crystals.Clear();
    }

    private void SetDefaultPreset()
    {
        _currentPatternPreset = _snake;
    }

    private void CheckPattern()
    {
        // The check runs only when the count is exactly the preset length. Once more crystals than
        // that are collected, nothing can match until the list is cleared.
        if (_crystals.Count != _currentPatternPreset.count)
        {
            return;
        }

        IList<Elements> currentElements = _currentPatternPreset.elements;

        int count = currentElements.Count;
        for (int i = 0; i < count; i++)
        {
            // Order matters. For a preset [Pink, Yellow], crystals added as [Yellow, Pink] fail at
            // index 0.
            if (_crystals[i].patternElement != currentElements[i])
            {
                return;
            }
        }

        OnPatternMatched();
    }

    private void OnPatternMatched()
    {
        // The event is raised before ChangePreset, so subscribers receive the constellation that
        // was just matched, not the next one.
        DelegateUtility.InvokeSafe(onComplete, _currentPatternPreset.constellation);

        switch (_currentPatternPreset.constellation)
        {
            case KCE_Constellations.Constellation.Snake:
            case KCE_Constellations.Constellation.Whale:
                ChangePreset();
                break;

            // Crow has no following preset, so it stays current and isCompleted stays true.
            case KCE_Constellations.Constellation.Crow:
                isCompleted = true;
                break;
        }
    }

    private void ChangePreset()
    {
        switch (_currentPatternPreset.constellation)
        {
            case KCE_Constellations.Constellation.Snake:
                _currentPatternPreset = _whale;
                break;

            case KCE_Constellations.Constellation.Whale:
                _currentPatternPreset = _crow;
                break;
        }
    }
}
