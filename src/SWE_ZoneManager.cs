/*
 * Zone manager that starts in World and switches to InventoryArt or back whenever the inventory
 * broadcasts a state change. It disables itself while the master menu is open and re-enables
 * through a coroutine for any other state. Subscriptions follow OnEnable and OnDisable.
 */
using DALRITRO.Utilities;

public class SWE_ZoneManager : CommonInputZoneManager
{
//  OVERRIDE

  public override void Init()
  {
    base.Init();
    SetCurrentZone(ZoneName.World);
  }

//  EVENT HANDLERS

  private void OnInventoryOpened(bool opened)
  {
    OpenZone(opened ? ZoneName.InventoryArt : ZoneName.World);
  }

  private void OnMasterMenuStateChanged(MasterMenuState masterMenuState)
  {
    switch (masterMenuState)
    {
      case MasterMenuState.Open:
        Disable();
        break;
      case MasterMenuState.Closed:
      default:
        // Closed and any unlisted state both re-enable, deferred through a coroutine rather than
        // called directly.
        StartCoroutine(CoroutineUtility.FrameEndAction(Enable));
        break;
    }
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    SWE_Inventory.onStateChanged += OnInventoryOpened;
    MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
  }

  protected override void OnDisable()
  {
    base.OnDisable();
    SWE_Inventory.onStateChanged -= OnInventoryOpened;
    // Unsubscribing is skipped once MasterMenu reports itself destroyed.
    if (!MasterMenu.isDestroyed)
    {
      MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
    }
  }
}
