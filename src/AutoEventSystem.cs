/*
 * Allows mouse input on the listed input modules only while the primary player's input type is not
 * a gamepad, and forces mouse input on while the bug report form is open. Awake applies the
 * current type once, and events keep the modules in step after that.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DALRITRO.Utilities;

public class AutoEventSystem : EventSystem
{
  [SerializeField]
  MouseControllableInputModule[] _inputModules;

  InputType _prevInputType;

  /* MESSAGES */

  protected override void Awake()
  {
    base.Awake();

    // Reads and applies the current type before subscribing, so the first change event compares
    // against the real previous type.
    UpdateMouseInput();

    Subscribe();
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();

    Unsubscribe();
  }

  /* MISC */

  void Subscribe()
  {
    InputManager.I.primaryPlayer.inputTypeChanged += UpdateMouseInput;

    BugReportManager.reportFormOpened += OnBugReportOpened;
  }

  void Unsubscribe()
  {
    // Either manager may already be destroyed during teardown, so each check keeps OnDestroy from
    // reaching a destroyed singleton.
    if (!InputManager.isDestroyed)
      InputManager.I.primaryPlayer.inputTypeChanged -= UpdateMouseInput;

    if (!BugReportManager.isDestroyed)
      BugReportManager.reportFormOpened -= OnBugReportOpened;
  }

  public void SetMouseInput(bool isAllowed)
  {
    for (int i = 0, iMax = _inputModules.Length; i < iMax; i++)
    {
      _inputModules[i].allowMouseInput = isAllowed;
    }
  }

  void UpdateMouseInput()
  {
    _prevInputType = InputManager.I.primaryPlayer.type;

    UpdateMouseInput(_prevInputType, true);
  }

  void UpdateMouseInput(InputType inputType)
  {
    UpdateMouseInput(inputType, false);
  }

  void UpdateMouseInput(InputType inputType, bool force)
  {
    // Change events skip all work when the type is the same as before, while force applies the
    // setting anyway.
    if (_prevInputType != inputType || force)
    {
      var allow = !InputHelper.IsGamepad(inputType);
      SetMouseInput(allow);

      _prevInputType = inputType;
    }
  }

  void OnBugReportOpened(bool opened)
  {
    var forceState = opened ?
      MouseControllableInputModule.ForceState.ForceInput :
      MouseControllableInputModule.ForceState.None;

    for (int i = 0, iMax = _inputModules.Length; i < iMax; i++)
    {
      _inputModules[i].SetMouseForceState(forceState);
    }
  }
}
