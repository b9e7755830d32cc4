/*
 * Moves the second rider and the sidecar between present and absent as the co-op mode changes.
 * _nextState holds the target, and BroManager's state holds the current stage. UpdateState
 * compares the two and either starts an appear or disappear coroutine after a one-second delay, or
 * just rewrites the target so a running transition chains into the next one when it ends. Mode
 * changes that arrive while the master menu is Invisible wait behind a dirty flag until the menu
 * changes to any other state.
 */
using System;
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

public class RaceCoopHandler : MonoBehaviour
{
  private const float kCoopChangeDelay = 1;

  private static readonly WaitForSeconds kCoopChangeWait = new WaitForSeconds(kCoopChangeDelay);

  private BaseSidecarController _sidecar;
  private BroDriverController _driver;

  private bool _isStateDirty;

  // always up to date
  private BroState _nextState;

  // one cycle behind
  private BroState _state
  {
    get
    {
      return BroManager.I.state;
    }
    set
    {
      BroManager.I.state = value;
    }
  }

  private Coroutine _coopChangeCoroutine;

  private void OnDestroy()
  {
    Unsubscribe();
    // Stops any transition and writes its end state straight to BroManager, because no coroutine
    // will finish the move after this.
    ForceUpdateState();
  }

  public void Init(BaseSidecarController sidecar, BroDriverController driver)
  {
    _sidecar = sidecar;
    _driver = driver;

    Subscribe();
    InitInternal();
  }

  private void InitInternal()
  {
    var mode = CoopManager.I.mode;

    // Sets only the target and snaps the rider and sidecar in place; BroManager's state is not
    // written here. Any other mode leaves everything unchanged.
    if(mode == CoopMode.Single)
    {
      _nextState = BroState.Inactive;
      _driver.DisappearImmediately();
      _sidecar.DisappearImmediately();
      return;
    }

    if(mode == CoopMode.Coop)
    {
      _nextState = BroState.Active;
      _driver.AppearImmediately();
      _sidecar.AppearImmediately();
      return;
    }
  }

  private void ForceUpdateState()
  {
    CoroutineUtility.StopCoroutineSafe(this, ref _coopChangeCoroutine);

    if(!BroManager.isDestroyed)
    {
      // Appearing and Disappearing are only queued targets, so they are resolved to their end
      // states.
      switch(_nextState)
      {
        case BroState.Appearing:
          _state = BroState.Active;
          break;

        case BroState.Disappearing:
          _state = BroState.Inactive;
          break;

        default:
          _state = _nextState;
          break;
      }
    }
  }

  private void UpdateState()
  {
    _isStateDirty = false;

    switch(_nextState)
    {
      case BroState.Active:
      case BroState.Appearing:
        TryTransitToCoop();
        break;

      case BroState.Inactive:
      case BroState.Disappearing:
        TryTransitToSingle();
        break;
    }
  }

  private void TryTransitToCoop()
  {
    switch(_state)
    {
      case BroState.Inactive:
        OnAppear();
        break;

      // A fade-out is running. Setting Appearing makes the disappear coroutine's closing
      // UpdateState see Inactive and start the appear.
      case BroState.Disappearing:
        _nextState = BroState.Appearing;
        break;

      // Already there or heading there, so nothing to start; a fade-out still waiting on its delay
      // is dropped.
      case BroState.Active:
        CoroutineUtility.StopCoroutineSafe(this, ref _coopChangeCoroutine);
        _nextState = BroState.Active;
        break;

      case BroState.Appearing:
        _nextState = BroState.Active;
        break;
    }
  }

  private void TryTransitToSingle()
  {
    switch(_state)
    {
      case BroState.Active:
        OnDisappear();
        break;

      case BroState.Appearing:
        _nextState = BroState.Disappearing;
        break;

      case BroState.Inactive:
        CoroutineUtility.StopCoroutineSafe(this, ref _coopChangeCoroutine);
        _nextState = BroState.Inactive;
        break;

      case BroState.Disappearing:
        _nextState = BroState.Inactive;
        break;
    }
  }

  private void OnAppear()
  {
    CoroutineUtility.StopCoroutineSafe(this, ref _coopChangeCoroutine);
    _coopChangeCoroutine = StartCoroutine(OnAppearCoroutine());
  }

  private void OnDisappear()
  {
    CoroutineUtility.StopCoroutineSafe(this, ref _coopChangeCoroutine);
    _coopChangeCoroutine = StartCoroutine(OnDisappearCoroutine());
  }

  private IEnumerator OnAppearCoroutine()
  {
    // BroManager still reports the old state during this wait, so a reversal within that second
    // hits the Active or Inactive case and stops this coroutine.
    yield return kCoopChangeWait;

    _state = BroState.Appearing;
    _nextState = BroState.Active;

    _sidecar.Appear();
    _driver.Appear();

    // Polls once per frame until both the sidecar and the driver report isReady.
    while(!(_sidecar.isReady && _driver.isReady))
    {
      yield return null;
    }

    _state = BroState.Active;

    // Re-reads the target in case the mode changed during the transition.
    UpdateState();
  }

  private IEnumerator OnDisappearCoroutine()
  {
    yield return kCoopChangeWait;

    _state = BroState.Disappearing;
    _nextState = BroState.Inactive;

    _sidecar.Disappear();
    _driver.Disappear();

    while (!(_sidecar.isReady && _driver.isReady))
    {
      yield return null;
    }

    _state = BroState.Inactive;

    UpdateState();
  }

  private void OnCoopModeChanged(CoopMode mode)
  {
    // Example: switching from Coop to Single with the menu visible sets Disappearing. With the
    // rider Active, OnDisappear waits 1 s, sets Disappearing with an Inactive target, and waits
    // until both report isReady. It then sets Inactive, and its UpdateState only confirms
    // Inactive.
    if(mode == CoopMode.Single)
    {
      _nextState = BroState.Disappearing;
    }

    if(mode == CoopMode.Coop)
    {
      _nextState = BroState.Appearing;
    }

    if(MasterMenu.I.state == MasterMenuState.Invisible)
    {
      _isStateDirty = true;
      return;
    }

    UpdateState();
  }

  private void OnMenuStateChanged(MasterMenuState state)
  {
    // A deferred change runs on the first menu state other than Invisible.
    if(state != MasterMenuState.Invisible && _isStateDirty)
      UpdateState();
  }

  private void Subscribe()
  {
    CoopManager.I.onModeChanged += OnCoopModeChanged;
    MasterMenu.I.onStateChanged += OnMenuStateChanged;
  }

  private void Unsubscribe()
  {
    if(!CoopManager.isDestroyed)
      CoopManager.I.onModeChanged -= OnCoopModeChanged;

    if(!MasterMenu.isDestroyed)
      MasterMenu.I.onStateChanged -= OnMenuStateChanged;
  }
}
