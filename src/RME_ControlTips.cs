/*
 * Shows the next and previous item tips only while the challenge is running and places them for
 * the current input device: the keyboard stacks both at the PC slot, and gamepads use their
 * separate slots. It listens to InputManager for device changes and to RME_Manager for challenge
 * start and completion.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class RME_ControlTips : MonoBehaviour
{
    [SerializeField] private Transform _pcSlot;
    [SerializeField] private Transform _nextItemSlot;
    [SerializeField] private Transform _prevItemSlot;
    [SerializeField] private Transform _nextItemTip;
    [SerializeField] private Transform _prevItemTip;

    private void Awake()
    {
        Subscribe();

        // Positions come from the current device straight away instead of waiting for a change
        // event; the tips then stay hidden until onChallengeStarted.
        Refresh();
        Enable(false);
    }

    private void OnDestroy()
    {
        Unsubcribe();
    }

    private void Subscribe()
    {
        InputManager.I.primaryPlayer.inputTypeChanged += OnInputTypeChanged;
        RME_Manager.I.onChallengeStarted += OnChallengeStarted;
        RME_Manager.I.onChallengeCompleted += OnChallengeCompleted;
    }

    private void Unsubcribe()
    {
        if (InputManager.isDestroyed == false)
        {
            InputManager.I.primaryPlayer.inputTypeChanged -= OnInputTypeChanged;
        }

        if (RME_Manager.isDestroyed == false)
        {
            RME_Manager.I.onChallengeStarted -= OnChallengeStarted;
            RME_Manager.I.onChallengeCompleted -= OnChallengeCompleted;
        }
    }

    private void OnChallengeStarted()
    {
        Enable(true);
    }

    private void OnChallengeCompleted()
    {
        Enable(false);
    }

    /// <summary>
    /// Only the tips are toggled; the slot transforms serve as position markers and stay as they
    /// are.
    /// </summary>
    private void Enable(bool isEnabled)
    {
        _nextItemTip.gameObject.SetActive(isEnabled);
        _prevItemTip.gameObject.SetActive(isEnabled);
    }

    private void OnInputTypeChanged(InputType type)
    {
        Refresh(type);
    }

    private void MoveToPCSlot()
    {
        _nextItemTip.localPosition = _pcSlot.localPosition;
        _prevItemTip.localPosition = _pcSlot.localPosition;
    }

    private void MoveToDefaultSlots()
    {
        _nextItemTip.localPosition = _nextItemSlot.localPosition;
        _prevItemTip.localPosition = _prevItemSlot.localPosition;
    }

    private void Refresh(InputType type)
    {
        // Input types not listed here leave the tips where they already are.
        switch (type)
        {
            case InputType.Keyboard:
                MoveToPCSlot();
                break;

            case InputType.XBox:
            case InputType.SteamController:
            case InputType.DualShock4:
            case InputType.PS4:
                MoveToDefaultSlots();
                break;
        }
    }

    private void Refresh()
    {
        InputType type = InputManager.I.primaryPlayer.type;
        Refresh(type);
    }
}
