/*
 * An input zone for the world view that sends each frame's input either to the current backlight
 * or to switching between backlights along each backlight's left/right route. It locks itself and
 * its backlights when RME_Manager reports a completed challenge. It unlocks and shows the default
 * backlight with sound when a challenge starts. The subscription is made in Init, so these events
 * are only heard after Init has run.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class RME_WorldZone : InputZone
{
    /// <summary>
    /// The keyboard and gamepad action ids for the same direction are checked together.
    /// </summary>
    private const int kChangeBacklighRightKeyboardAction = 46;
    private const int kChangeBacklighLeftKeyboardAction = 47;
    private const int kChangeBacklighRightGamepadAction = 31;
    private const int kChangeBacklighLeftGamepadAction = 30;

    public override ZoneName zoneName
    { get { return ZoneName.World; } }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Unsubscribe();
    }

    public override void Init(InputZoneManager owner)
    {
        base.Init(owner);
        Subscribe();
    }

    public override void OnPointerExit(int backlightID) { }

    public override void UpdateInput()
    {
        // While the master menu is handled for any input player, the world zone does nothing this
        // frame.
        if (CheckMasterMenuForAllInputPlayers())
        {
            return;
        }

        if (!isUnlocked)
        {
            return;
        }

        // The active backlight gets the input first. If it uses the input, switching is skipped,
        // so a yoke being turned does not also move the highlight.
        if (currentBacklight != null && currentBacklight.isActive && currentBacklight.UpdateInput(inputPlayer))
        {
            return;
        }

        // Right is checked before left, so pressing both in one frame only moves right.
        if (inputPlayer.GetButtonDown(kChangeBacklighRightKeyboardAction) ||
            inputPlayer.GetButtonDown(kChangeBacklighRightGamepadAction))
        {
            ChangeBacklightRight();
        }
        else if (inputPlayer.GetButtonDown(kChangeBacklighLeftKeyboardAction) ||
            inputPlayer.GetButtonDown(kChangeBacklighLeftGamepadAction))
        {
            ChangeBacklightLeft();
        }
    }

    private void ChangeBacklightRight()
    {
        ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.right);
    }

    private void ChangeBacklightLeft()
    {
        ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.left);
    }

    private void ActivateTipOnNextBacklight()
    {
        currentBacklight.route.right.SetTipActive();
    }

    public override void Lock()
    {
        base.Lock();
        LockBacklights();
    }

    public override void Unlock()
    {
        base.Unlock();
        UnlockBacklights();
        ShowDefaultBacklight(withSound : true);
    }

    private void Subscribe()
    {
        UnitySemiSingleton<RME_Manager>.I.onChallengeCompleted += OnChallengeCompleted;
        UnitySemiSingleton<RME_Manager>.I.onChallengeStarted += OnChallengeStarted;
    }

    private void Unsubscribe()
    {
        UnitySemiSingleton<RME_Manager>.I.onChallengeCompleted -= OnChallengeCompleted;
        UnitySemiSingleton<RME_Manager>.I.onChallengeStarted -= OnChallengeStarted;
    }

    private void OnChallengeCompleted()
    {
        Lock();
    }

    private void OnChallengeStarted()
    {
        Unlock();
    }
}
