/*
 * Hides and shows the race HUD: the inventory bag, the race counters and the gum display. Init
 * must run before use, because it caches the vehicle, counters and gum manager and subscribes to
 * the vehicle's state. The HUD then fades out when the vehicle crashes, lands, parachutes, hovers
 * or is in the air.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;
using Race;

public class RaceUIController : MonoBehaviour
{
  public event Action<bool> onShow;
  public event Action<bool> onHide;
  
  private BaseVehicleController _vehicle;
  
  private RaceCounters _raceCounters;

  private GumManager _gumManager;

  private void OnDestroy()
  {
    Unsubscribe();
  }

  public void Init(BaseVehicleController vehicle)
  {
    var manager = UnitySemiSingleton<BaseRaceManager>.I;

    _vehicle = vehicle;
    _raceCounters = manager.raceCounters;

    _gumManager = GumManager.I;

    Subscribe();
  }

  /// <summary>
  /// Locks the inventory after hiding it; ShowInventoryOnly undoes these steps in reverse order.
  /// </summary>
  public void HideInventoryOnly(bool instantly = false)
  {
    var inventory = UnitySemiSingleton<RaceInventory>.I;

    inventory.Close(false);
    inventory.HideBag(instantly);
    inventory.Lock();
    inventory.LockModificators();
    inventory.isLocked = true;
  }

  public void ShowInventoryOnly(bool instantly = false)
  {
    var inventory = UnitySemiSingleton<RaceInventory>.I;

    inventory.isLocked = false;
    inventory.UnlockModificators();
    inventory.Unlock();
    inventory.ShowBag(instantly);
  }

  public void HideUI(bool instantly = false)
  {
    HideInventoryOnly(instantly);

    if(_raceCounters != null)
    {
      if(instantly)
        _raceCounters.HideImmediately();
      else
        _raceCounters.Hide();
    }

    _gumManager.Hide(instantly);

    DelegateUtility.InvokeSafe(onHide, instantly);
  }

  public void ShowUI(bool instantly = false)
  {
    ShowInventoryOnly(instantly);

    // Counters always fade in, even when instantly is set, because RaceCounters has no instant
    // show.
    if(_raceCounters != null)
      _raceCounters.Show();
    
    _gumManager.Show(instantly);

    DelegateUtility.InvokeSafe(onShow, instantly);
  }

  private void OnVehicleStateChanged(VehicleState state)
  {
    switch(state)
    {
      case VehicleState.Crashed:
      case VehicleState.Landed:
      case VehicleState.Parachuting:
      case VehicleState.Hovering:
      case VehicleState.InAir:
        HideUI();
        break;
    }
  }

  private void Subscribe()
  {
    _vehicle.onStateChanged += OnVehicleStateChanged;
  }

  private void Unsubscribe()
  {
    // This check also covers a destroyed vehicle or an Init that never ran.
    if(_vehicle)
      _vehicle.onStateChanged -= OnVehicleStateChanged;
  }
}
