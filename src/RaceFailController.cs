/*
 * Runs a race failure in two calls. Prepare records the fail type and the co-op state, hides
 * foreground items, stops their generators and raises onPrepare. Run raises onRun. If this
 * component is enabled, Run also reloads the current scene after the fail reaction, plays the
 * optional effect and lets the camera drift.
 */
using System;
using System.Collections;
using UnityEngine;
using Reactions;
using DALRITRO.Utilities;
using WunderCameraExtra;

public class RaceFailController : MonoBehaviour
{
  [SerializeField, Optional]
  private Race.FailEffect _effect;

  public Race.FailEffect effect
  {
    get
    {
      return _effect;
    }
  }

  private FailType _type;

  private CoopState _lastCoopState;

  public event Action<FailType> onPrepare;
  public event Action<FailType> onRun;

  public CoopState lastCoopState
  {
    get
    {
      return _lastCoopState;
    }
  }

  public void Prepare(FailType type)
  {
    _type = type;
    // Taken before Run can switch Secondary to Primary, so it keeps the state from before the
    // failure.
    _lastCoopState = CoopManager.I.state;

    HideForegroundEnvironment();

    DelegateUtility.InvokeSafe(onPrepare, _type);
  }

  /// <summary>
  /// Uses the type from the last Prepare; if Prepare never ran, it is the default FailType.
  /// </summary>
  public void Run()
  {
    DelegateUtility.InvokeSafe(onRun, _type);

    var manager = UnitySemiSingleton<BaseRaceManager>.I;

    if(enabled)
    {
      StartCoroutine(SwitchSceneCoroutine());

      if(_effect != null)
        _effect.Run();

      var camera = manager.camera;
      var follower = camera.follower;

      if(follower)
      {
        follower.RemoveAllTargets();
      }

      var floater = camera.floater;

      if(floater)
      {
        const float kFloatSpeed = 1f;
        floater.Run(kFloatSpeed);
      }
    }

    var reactionController = manager.reactionController;

    // This runs even when the component is disabled, as does the co-op reset below.
    if(reactionController)
      reactionController.enabled = false;

    var coopManager = CoopManager.I;

    if(coopManager.state == CoopState.Secondary)
      coopManager.state = CoopState.Primary;
  }

  private IEnumerator SwitchSceneCoroutine()
  {
    var manager = UnitySemiSingleton<BaseRaceManager>.I;
    var switcher = manager.switcher;

    if(manager.reactionController)
    {
      var failReaction = manager.reactionController.failAspect;

      // StartCoroutine runs up to this point at once, so the reaction controller is read before
      // Run disables it.
      if(failReaction)
        yield return failReaction.wait;
    }

    switcher.Switch(RaceSceneSwitcher.Destination.Current);
  }

  private void HideForegroundEnvironment()
  {
    var manager = UnitySemiSingleton<BaseRaceManager>.I;

    var anchors = manager.camera.anchors;

    if (anchors)
    {
      HideableHelper<IHideableFrontEnvironmentItem>.Hide(anchors[WunderCamera.Anchor.Right].x);
    }

    manager.worldBuilder.DisableForegroundEnvironmentGenerators();
  }
}
