/*
 * Input zone for the open inventory. On open it routes the close backlight left to the last
 * accessible slot, highlights the first slot if it is accessible and unlocks the zone. Each frame
 * the active backlight gets the first chance at input. After that, back or action 26 closes the
 * inventory, and left or right repeat moves along routes. On close the close backlight's routes
 * are cleared.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class SWE_InventoryZone : InputZone
{
//  CONST & STATIC

  private const int kDefaultSlotIndex = 0;
  private const int kBackActionId = 26;

//  FIELDS

  [SerializeField] private BaseBacklight _closeBacklight;
  [SerializeField] private InventoryBacklightSlot[] _slots;

//  PROPERTIES

  public override ZoneName zoneName => ZoneName.InventoryArt;

//  PUBLIC METHODS

  public override void OnOpen()
  {
    SetCloseBacklightRoute();
    ShowDefaultSlotBacklight();
    Unlock();
  }

  public override void OnClose()
  {
    ClearCloseBacklightRoutes();
  }

  public override void UpdateInput()
  {
    // If the active backlight consumes the input, no zone navigation runs this frame.
    if (currentBacklight != null && currentBacklight.isActive)
    {
      if (currentBacklight.UpdateInput(inputPlayer))
      {
        return;
      }
    }

    if (inputPlayer.back || inputPlayer.GetButtonDown(kBackActionId))
    {
      Input_Close();
      return;
    }

    if (inputPlayer.leftRepeat)
    {
      Input_Left();
      return;
    }

    if (inputPlayer.rightRepeat)
    {
      Input_Right();
    }
  }

//  INPUT

  private void Input_Left()
  {
    if (null != currentBacklight)
    {
      ShowBacklightIfNotActive(currentBacklight.route.left, true);
    }
  }

  private void Input_Right()
  {
    if (null != currentBacklight)
    {
      ShowBacklightIfNotActive(currentBacklight.route.right, true);
    }
  }

  private void Input_Close()
  {
    SWE_Inventory.I.Close();
  }

//  UTILS

  private void ShowDefaultSlotBacklight()
  {
    InventoryBacklightSlot defaultSlot = _slots[kDefaultSlotIndex];

    // If slot 0 isn't accessible, the current highlight is left as it was.
    if (defaultSlot.isAccessible)
    {
      HideBacklight(_closeBacklight);
      ShowBacklight(defaultSlot.backlight);
    }
  }

  private void SetCloseBacklightRoute()
  {
    // The scan runs from the end. With slots 0-2 accessible out of 7, moving left from close goes
    // to slot 2.
    for (int i = _slots.Length - 1; i >= 0; i--)
    {
      InventoryBacklightSlot inventoryBacklightSlot = _slots[i];
      if (inventoryBacklightSlot.isAccessible)
      {
        _closeBacklight.route.left = inventoryBacklightSlot.backlight;
        break;
      }
    }
  }

  private void ClearCloseBacklightRoutes()
  {
    // The routes are cleared so the next OnOpen recomputes them from current accessibility.
    _closeBacklight.route.Clear();
  }
}
