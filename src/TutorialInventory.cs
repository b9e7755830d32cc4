/*
 * Sets the race inventory up as usual, then locks the Art tab and fills the tool tab with the
 * serialized slot prefabs.
 */
using UnityEngine;

public class TutorialInventory : RaceInventory
{
    [Header("TutorialInventory")]
    [SerializeField] private InventoryToolTab _toolTab = null;
    [SerializeField] private SlotItem[] _prefabs = null;

    public override void Init(InputZoneManager zoneManager)
    {
        base.Init(zoneManager);
        LockTab(InventoryTabName.Art);
        _toolTab.ShowSlotsWithoutCorners(_prefabs);
    }
}
