/*
 * On desktop only, turns off mouse input on the event system after five seconds without mouse
 * activity and turns it back on at the first mouse change after that. Other platforms disable the
 * component permanently, and Enable and Disable let other code pause this control.
 */
using UnityEngine;

using DALRITRO.Utilities;

public class MouseActivityController : MonoBehaviour
{
  const float kDisableTimeOut = 5;

  [SerializeField]
  AutoEventSystem _eventSystem;

  bool _isMouseEnabled = true;
  float _mouseDisableTime;
  float _initialRewiredTime;
  bool _isCompletelyDisabled;

  #region MESSAGE

  void Awake()
  {
    UpdatePlatformCompability();
  }

  void OnEnable()
  {
    // Once the component is completely disabled, any re-enable is undone here.
    if (_isCompletelyDisabled)
      enabled = false;
  }

  void Update()
  {
    if (_isMouseEnabled)
      DetectMouseSilence();
    else
      DetectMouseAction();
  }

  #endregion

  void UpdatePlatformCompability()
  {
    if (!ApplicationUtility.isDesktop)
    {
      CompletelyDisable();
      return;
    }
  }

  void CaptureInitialRewiredTime()
  {
    // On Rewired's first frame, records the start time so the timeout counts from startup when the
    // mouse has never moved.
    if (Rewired.ReInput.time.currentFrame == 1)
      _initialRewiredTime = Rewired.ReInput.time.unscaledTime;
  }

  void SetMouseState(bool isEnabled)
  {
    if (_isMouseEnabled == isEnabled)
      return;

    _isMouseEnabled = isEnabled;
    _eventSystem.SetMouseInput(isEnabled);
    // Only a switch to disabled records the time. Enabling keeps the old value.
    _mouseDisableTime = isEnabled ? _mouseDisableTime : Rewired.ReInput.time.unscaledTime;
  }

  void DetectMouseSilence()
  {
    CaptureInitialRewiredTime();

    var mouseChanged = InputManager.I.primaryPlayer.lastTimeMouseChanged;
    // For example, if the mouse last changed at 12 s, mouse input turns off once unscaled time
    // passes 17 s.
    var inputLimit = System.Math.Max(mouseChanged, _initialRewiredTime);

    // Fail timeout, turn off
    if (Rewired.ReInput.time.unscaledTime > inputLimit + kDisableTimeOut)
      SetMouseState(false);
  }

  void DetectMouseAction()
  {
    if (InputManager.I.primaryPlayer.lastTimeMouseChanged > _mouseDisableTime)
      SetMouseState(true);
  }

  #region SECTION

  void CompletelyDisable()
  {
    Disable();

    _isCompletelyDisabled = true;
  }

  public void Disable()
  {
    if (_isCompletelyDisabled)
      return;

    enabled = false;
  }

  public void Enable()
  {
    if (_isCompletelyDisabled)
      return;

    enabled = true;
  }

  public void Enable(bool mouseState)
  {
    if (_isCompletelyDisabled)
      return;

    Enable();
    SetMouseState(mouseState);
  }

  public void Disable(bool mouseState)
  {
    if (_isCompletelyDisabled)
      return;

    Disable();
    SetMouseState(mouseState);
  }

  #endregion
}
