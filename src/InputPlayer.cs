/*
 * Wraps one Rewired player together with an internal owner object that supplies the player's input
 * type, name, active flag and type change event. Init must run before anything else, because every
 * query reads these two captured references. Nearly every input query checks isActive first, so an
 * inactive player reads as no input: false for buttons, zero for axes and -1 for time inactive or
 * unpressed. Named shortcuts combine game actions into common checks, vibration is scaled by the
 * global vibration force, and touch is read from the first mouse button.
 */
using InputInternal;
using Rewired;
using UnityEngine;
using DALRITRO.Utilities;
using System;

public class InputPlayer
{
  /// <summary>
  /// Picks which of the two players a component follows. InputManager.I.players is indexed by this
  /// value.
  /// </summary>
  public enum Name
  {
    Primary,
    Secondary
  }

  /// <summary>
  /// Supplies the type, name, active state and type change event. These are read on every access,
  /// not copied.
  /// </summary>
  InternalInputPlayer _owner;
  /// <summary>
  /// This is the Rewired player whose controllers and actions every query reads.
  /// </summary>
  Player _player;

  public InputType type => _owner.type;
  public Name name => _owner.name;
  /// <summary>
  /// isActive gates almost every input query below.
  /// </summary>
  public bool isActive => _owner.isActive;

  public Joystick gamepad
  {
    get
    {
      var joysticks = _player.controllers.Joysticks;
      // A null or empty joystick list yields null. With several joysticks, only index 0 is
      // returned.
      if (joysticks.IsNullOrEmpty())
        return null;
      return joysticks[0];
    }
  }

  /// <summary>
  /// Returned without a hasMouse check, unlike the touch members below.
  /// </summary>
  public Mouse mouse => _player.controllers.Mouse;

  public event Action<InputType> inputTypeChanged
  {
    // Handlers are added to and removed from the owner's event, so they are stored on the owner
    // rather than on this wrapper.
    add => _owner.inputTypeChanged += value;
    remove => _owner.inputTypeChanged -= value;
  }

  /* PUBLIC */

  public void Init(InternalInputPlayer owner, Player player)
  {
    // Until this runs, both fields are null and most other members throw NullReferenceException.
    _owner = owner;
    _player = player;
  }

  /// <summary>
  /// These report attached controllers regardless of isActive.
  /// </summary>
  public bool hasKeyboard => _player.controllers.hasKeyboard;
  public bool hasMouse => _player.controllers.hasMouse;

  public bool IsAnyVibrating()
  {
    // Checks all of this player's joysticks, even when the player is inactive.
    return InternalInputHelper.IsAnyVibrating(_player.controllers.Joysticks);
  }

  public bool IsEveryVibrating()
  {
    return InternalInputHelper.IsEveryVibrating(_player.controllers.Joysticks);
  }

  public void Vibrate(float level, float duration, bool suppress = true)
  {
    // The global force scales each level. For example, level 0.5 with force 0.8 vibrates at 0.4.
    var force = InputManager.I.vibrationForce;
    // A force of zero or less returns before the helper runs, so vibration that is already running
    // is not stopped here.
    if (force <= 0)
      return;
    InternalInputHelper.VibrateJoysticks(level * force, duration, _player.controllers.Joysticks, suppress);
  }

  /// <summary>
  /// The left and right motors get separate levels and durations, each scaled by the same force.
  /// </summary>
  public void Vibrate(float leftLevel, float leftDuration,
    float rightLevel, float rightDuration, bool suppress = true)
  {
    var force = InputManager.I.vibrationForce;
    if (force <= 0)
      return;
    InternalInputHelper.VibrateJoysticks(
      leftLevel * force, leftDuration,
      rightLevel * force, rightDuration,
      _player.controllers.Joysticks, suppress);
  }

  public void StopVibration()
  {
    // Not gated by force or isActive, so the stop request always reaches the joysticks.
    InternalInputHelper.StopVibratingJoysticks(_player.controllers.Joysticks);
  }

  #region EXTENSIONS

  /// <summary>
  /// Pressing either the master menu action or the pause menu action this frame counts as a master
  /// menu press.
  /// </summary>
  public bool masterMenu => GetButtonDown(InputAction.MasterMenu) || GetButtonDown(InputAction.PauseMenu);
  public bool back => GetButtonDown(InputAction.Back);
  public bool skip => GetButtonDown(InputAction.Skip);
  /// <summary>
  /// Use reads false while Zoom is held. For example, pressing Use during Zoom yields false.
  /// </summary>
  public bool use => GetButtonDown(InputAction.Use) && !GetButton(InputAction.Zoom);
  public bool useUp => GetButtonUp(InputAction.Use) && !GetButton(InputAction.Zoom);
  /// <summary>
  /// useHeld stays false while Zoom is held, even if Use is down.
  /// </summary>
  public bool useHeld => GetButton(InputAction.Use) && !GetButton(InputAction.Zoom);
  public bool confirm => GetButtonDown(InputAction.UI_Confirm);
  public bool decline => GetButtonDown(InputAction.UI_Decline);
  /// <summary>
  /// Each direction comes in three forms. This one is true only on the frame the press begins.
  /// </summary>
  public bool up => GetButtonDown(InputAction.Up);
  public bool down => GetButtonDown(InputAction.Down);
  public bool left => GetButtonDown(InputAction.Left);
  public bool right => GetButtonDown(InputAction.Right);
  /// <summary>
  /// The held forms stay true on every frame the direction is down.
  /// </summary>
  public bool upHeld => GetButton(InputAction.Up);
  public bool downHeld => GetButton(InputAction.Down);
  public bool leftHeld => GetButton(InputAction.Left);
  public bool rightHeld => GetButton(InputAction.Right);
  /// <summary>
  /// The repeat forms follow Rewired's repeat timing while the direction is held.
  /// </summary>
  public bool upRepeat => GetButtonRepeating(InputAction.Up);
  public bool downRepeat => GetButtonRepeating(InputAction.Down);
  public bool leftRepeat => GetButtonRepeating(InputAction.Left);
  public bool rightRepeat => GetButtonRepeating(InputAction.Right);

  #endregion

  #region PROXY

  public bool GetAnyButton()
  {
    // The isActive check runs first, so Rewired is never queried for an inactive player.
    return isActive && _player.GetAnyButton();
  }

  public bool GetAnyButtonDown()
  {
    // Down forms are true only on the frame a press begins.
    return isActive && _player.GetAnyButtonDown();
  }

  public bool GetAnyButtonPrev()
  {
    return isActive && _player.GetAnyButtonPrev();
  }

  public bool GetAnyButtonUp()
  {
    return isActive && _player.GetAnyButtonUp();
  }

  public bool GetAnyNegativeButton()
  {
    // The negative forms read the negative side of an axis action.
    return isActive && _player.GetAnyNegativeButton();
  }

  public bool GetAnyNegativeButtonDown()
  {
    return isActive && _player.GetAnyNegativeButtonDown();
  }

  public bool GetAnyNegativeButtonPrev()
  {
    return isActive && _player.GetAnyNegativeButtonPrev();
  }

  public bool GetAnyNegativeButtonUp()
  {
    return isActive && _player.GetAnyNegativeButtonUp();
  }

  public float GetAxis(int actionId)
  {
    // Axis queries return 0 when the player is inactive, as if the axis were centered.
    if (!isActive)
      return 0;
    return _player.GetAxis(actionId);
  }

  public Vector2 GetAxis2D(int xAxisActionId, int yAxisActionId)
  {
    // Two-axis queries return Vector2.zero when the player is inactive.
    if (!isActive)
      return Vector2.zero;
    return _player.GetAxis2D(xAxisActionId, yAxisActionId);
  }

  public Vector2 GetAxis2DPrev(int xAxisActionId, int yAxisActionId)
  {
    if (!isActive)
      return Vector2.zero;
    return _player.GetAxis2DPrev(xAxisActionId, yAxisActionId);
  }

  public Vector2 GetAxis2DRaw(int xAxisActionId, int yAxisActionId)
  {
    if (!isActive)
      return Vector2.zero;
    return _player.GetAxis2DRaw(xAxisActionId, yAxisActionId);
  }

  public Vector2 GetAxis2DRawPrev(int xAxisActionId, int yAxisActionId)
  {
    if (!isActive)
      return Vector2.zero;
    return _player.GetAxis2DRawPrev(xAxisActionId, yAxisActionId);
  }

  public float GetAxisPrev(int actionId)
  {
    if (!isActive)
      return 0;
    return _player.GetAxisPrev(actionId);
  }

  public float GetAxisRaw(int actionId)
  {
    if (!isActive)
      return 0;
    return _player.GetAxisRaw(actionId);
  }

  public float GetAxisRawPrev(int actionId)
  {
    if (!isActive)
      return 0;
    return _player.GetAxisRawPrev(actionId);
  }

  /// <summary>
  /// Time active reads 0 for an inactive player.
  /// </summary>
  public float GetAxisRawTimeActive(int actionId)
  {
    if (!isActive)
      return 0;
    return _player.GetAxisRawTimeActive(actionId);
  }

  public float GetAxisRawTimeInactive(int actionId)
  {
    // Time inactive returns -1, not 0, for an inactive player. Callers comparing it against a
    // threshold therefore see a negative time.
    if (!isActive)
      return -1;
    return _player.GetAxisRawTimeInactive(actionId);
  }

  public float GetAxisTimeActive(int actionId)
  {
    if (!isActive)
      return 0;
    return _player.GetAxisTimeActive(actionId);
  }

  public float GetAxisTimeInactive(int actionId)
  {
    // Follows the same -1 rule as the raw form.
    if (!isActive)
      return -1;
    return _player.GetAxisTimeInactive(actionId);
  }

  public bool GetButton(int actionId)
  {
    return isActive && _player.GetButton(actionId);
  }

  public bool GetButtonDoublePressDown(int actionId)
  {
    return isActive && _player.GetButtonDoublePressDown(actionId);
  }

  /// <summary>
  /// The speed overloads pass the caller's double-press window on to Rewired.
  /// </summary>
  public bool GetButtonDoublePressDown(int actionId, float speed)
  {
    return isActive && _player.GetButtonDoublePressDown(actionId, speed);
  }

  public bool GetButtonDoublePressHold(int actionId, float speed)
  {
    return isActive && _player.GetButtonDoublePressHold(actionId, speed);
  }

  public bool GetButtonDoublePressHold(int actionId)
  {
    return isActive && _player.GetButtonDoublePressHold(actionId);
  }

  public bool GetButtonDown(int actionId)
  {
    return isActive && _player.GetButtonDown(actionId);
  }

  /// <summary>
  /// The long and short press forms follow Rewired's press-length rules for the action.
  /// </summary>
  public bool GetButtonLongPress(int actionId)
  {
    return isActive && _player.GetButtonLongPress(actionId);
  }

  public bool GetButtonLongPressDown(int actionId)
  {
    return isActive && _player.GetButtonLongPressDown(actionId);
  }

  public bool GetButtonLongPressUp(int actionId)
  {
    return isActive && _player.GetButtonLongPressUp(actionId);
  }

  public bool GetButtonPrev(int actionId)
  {
    return isActive && _player.GetButtonPrev(actionId);
  }

  public bool GetButtonShortPress(int actionId)
  {
    return isActive && _player.GetButtonShortPress(actionId);
  }

  public bool GetButtonShortPressDown(int actionId)
  {
    return isActive && _player.GetButtonShortPressDown(actionId);
  }

  public bool GetButtonShortPressUp(int actionId)
  {
    return isActive && _player.GetButtonShortPressUp(actionId);
  }

  /// <summary>
  /// The timed-press overloads forward expireIn only when it is given.
  /// </summary>
  public bool GetButtonTimedPress(int actionId, float time)
  {
    return isActive && _player.GetButtonTimedPress(actionId, time);
  }

  public bool GetButtonTimedPress(int actionId, float time, float expireIn)
  {
    return isActive && _player.GetButtonTimedPress(actionId, time, expireIn);
  }

  public bool GetButtonTimedPressDown(int actionId, float time)
  {
    return isActive && _player.GetButtonTimedPressDown(actionId, time);
  }

  /// <summary>
  /// Both timed-release overloads exist, and only the expireIn form passes the extra limit on.
  /// </summary>
  public bool GetButtonTimedPressUp(int actionId, float time, float expireIn)
  {
    return isActive && _player.GetButtonTimedPressUp(actionId, time, expireIn);
  }

  public bool GetButtonTimedPressUp(int actionId, float time)
  {
    return isActive && _player.GetButtonTimedPressUp(actionId, time);
  }

  public float GetButtonTimePressed(int actionId)
  {
    // Time pressed reads 0 when the player is inactive.
    if (!isActive)
      return 0;
    return _player.GetButtonTimePressed(actionId);
  }

  public float GetButtonTimeUnpressed(int actionId)
  {
    // Time unpressed reads -1 when the player is inactive, matching the axis time-inactive
    // queries.
    if (!isActive)
      return -1;
    return _player.GetButtonTimeUnpressed(actionId);
  }

  public bool GetButtonUp(int actionId)
  {
    return isActive && _player.GetButtonUp(actionId);
  }

  public bool GetNegativeButton(int actionId)
  {
    return isActive && _player.GetNegativeButton(actionId);
  }

  /// <summary>
  /// The negative variants mirror the positive ones and use the same isActive gate.
  /// </summary>
  public bool GetNegativeButtonDoublePressDown(int actionId)
  {
    return isActive && _player.GetNegativeButtonDoublePressDown(actionId);
  }

  public bool GetNegativeButtonDoublePressDown(int actionId, float speed)
  {
    return isActive && _player.GetNegativeButtonDoublePressDown(actionId, speed);
  }

  public bool GetNegativeButtonDoublePressHold(int actionId, float speed)
  {
    return isActive && _player.GetNegativeButtonDoublePressHold(actionId, speed);
  }

  public bool GetNegativeButtonDoublePressHold(int actionId)
  {
    return isActive && _player.GetNegativeButtonDoublePressHold(actionId);
  }

  public bool GetNegativeButtonDown(int actionId)
  {
    return isActive && _player.GetNegativeButtonDown(actionId);
  }

  public bool GetNegativeButtonLongPress(int actionId)
  {
    return isActive && _player.GetNegativeButtonLongPress(actionId);
  }

  public bool GetNegativeButtonLongPressDown(int actionId)
  {
    return isActive && _player.GetNegativeButtonLongPressDown(actionId);
  }

  public bool GetNegativeButtonLongPressUp(int actionId)
  {
    return isActive && _player.GetNegativeButtonLongPressUp(actionId);
  }

  public bool GetNegativeButtonPrev(int actionId)
  {
    return isActive && _player.GetNegativeButtonPrev(actionId);
  }

  public bool GetNegativeButtonShortPress(int actionId)
  {
    return isActive && _player.GetNegativeButtonShortPress(actionId);
  }

  public bool GetNegativeButtonShortPressDown(int actionId)
  {
    return isActive && _player.GetNegativeButtonShortPressDown(actionId);
  }

  public bool GetNegativeButtonShortPressUp(int actionId)
  {
    return isActive && _player.GetNegativeButtonShortPressUp(actionId);
  }

  public bool GetNegativeButtonTimedPress(int actionId, float time)
  {
    return isActive && _player.GetNegativeButtonTimedPress(actionId, time);
  }

  public bool GetNegativeButtonTimedPress(int actionId, float time, float expireIn)
  {
    return isActive && _player.GetNegativeButtonTimedPress(actionId, time, expireIn);
  }

  public bool GetNegativeButtonTimedPressDown(int actionId, float time)
  {
    return isActive && _player.GetNegativeButtonTimedPressDown(actionId, time);
  }

  public bool GetNegativeButtonTimedPressUp(int actionId, float time, float expireIn)
  {
    return isActive && _player.GetNegativeButtonTimedPressUp(actionId, time, expireIn);
  }

  public bool GetNegativeButtonTimedPressUp(int actionId, float time)
  {
    return isActive && _player.GetNegativeButtonTimedPressUp(actionId, time);
  }

  public float GetNegativeButtonTimePressed(int actionId)
  {
    if (!isActive)
      return 0;
    return _player.GetNegativeButtonTimePressed(actionId);
  }

  public float GetNegativeButtonTimeUnpressed(int actionId)
  {
    // Negative time unpressed follows the same -1 rule.
    if (!isActive)
      return -1;
    return _player.GetNegativeButtonTimeUnpressed(actionId);
  }

  public bool GetNegativeButtonUp(int actionId)
  {
    return isActive && _player.GetNegativeButtonUp(actionId);
  }

  public bool GetButtonRepeating(int actionId)
  {
    // Repeating queries back the directional repeat shortcuts above.
    return isActive && _player.GetButtonRepeating(actionId);
  }

  public bool GetNegativeButtonRepeating(int actionId)
  {
    return isActive && _player.GetNegativeButtonRepeating(actionId);
  }

  #endregion

  #region TOUCH

  /// <summary>
  /// Touch maps to mouse button 0 and reads false when the player is inactive or has no mouse.
  /// </summary>
  public bool isTouchHeld => isActive && _player.controllers.hasMouse && _player.controllers.Mouse.GetButton(0);
  public bool isTouchDown => isActive && _player.controllers.hasMouse && _player.controllers.Mouse.GetButtonDown(0);
  public bool isTouchUp => isActive && _player.controllers.hasMouse && _player.controllers.Mouse.GetButtonUp(0);
  /// <summary>
  /// Returns 0 when the player is inactive or has no mouse. MouseActivityController compares this
  /// value against its own timestamps.
  /// </summary>
  public float lastTimeMouseChanged => isActive && _player.controllers.hasMouse ?
    _player.controllers.Mouse.GetLastTimeAnyElementChanged() : 0;
  /// <summary>
  /// Pointer positions skip the isActive and hasMouse checks and read the mouse directly.
  /// </summary>
  public Vector2 pointerScreenPosition => _player.controllers.Mouse.screenPosition;
  public Vector2 pointerPrevScreenPosition => _player.controllers.Mouse.screenPositionPrev;
  public Vector2 pointerDeltaScreenPosition => _player.controllers.Mouse.screenPositionDelta;

  #endregion
}
