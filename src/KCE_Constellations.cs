/*
 * Animates the constellation display in response to three static events. The first wheel color
 * change after the display is off fires the appear trigger. A wheel turn-off fires the disappear
 * trigger and resets the flag. Every completed pattern fires a state change, whatever the
 * constellation. The _isEnabled flag stops repeated color changes from firing the appear trigger
 * again.
 */
using UnityEngine;

public class KCE_Constellations : MonoBehaviour
{
    // - FIELDS - - - - - - - - - - - - - -

    // Types

    public enum Constellation
    {
        /// <summary>
        /// KCE_Manager uses these values as indices into its success dialogues, so their order
        /// matters.
        /// </summary>
        Snake = 0,
        Whale = 1,
        Crow = 2,
    }

    // Static

    static readonly int kAppearTrigger = Animator.StringToHash("IsAppearing");
    static readonly int kDisappearTrigger = Animator.StringToHash("IsDisappearing");
    static readonly int kStateChangeTrigger = Animator.StringToHash("IsChangingState");

    // Serialized

    [SerializeField] private Animator _animator = null;

    // Private

    private bool _isEnabled = false;


    // UNITY EVENTS - - - - - - - - - - - - - -

    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }


    // - METHODS - - - - - - - - - - - - - - - -

    // Subscribe/Unsubscribe
    private void Subscribe()
    {
        KCE_WheelColorChange.wheelColorChanged += TurnOn;
        KCE_WheelTurnOff.wheelTurnedOff += TurnOff;

        KCE_Pattern.onComplete += OnPatternComplete;
    }

    private void Unsubscribe()
    {
        KCE_WheelColorChange.wheelColorChanged -= TurnOn;
        KCE_WheelTurnOff.wheelTurnedOff -= TurnOff;

        KCE_Pattern.onComplete -= OnPatternComplete;
    }

    // Pattern Events
    // Listeners
    private void OnPatternComplete(Constellation type)
    {
        // The constellation argument is ignored, so every completed pattern advances the animator
        // by one state.
        ChangeState();
    }

    // Manage state
    private void TurnOn(KCE_Color color)
    {
        // Color changes arrive on every wheel move, so the flag lets the appear trigger fire only
        // once until TurnOff runs.
        if (!_isEnabled)
        {
            _animator.SetTrigger(kAppearTrigger);
            _isEnabled = true;
        }
    }
    private void TurnOff()
    {
        _isEnabled = false;
        _animator.SetTrigger(kDisappearTrigger);
    }

    private void ChangeState()
    {
        _animator.SetTrigger(kStateChangeTrigger);
    }
}
