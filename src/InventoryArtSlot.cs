/*
 * Shows one art item in an inventory art tab slot and opens that art through its tab when pressed.
 * Init reparents the item under this slot and sets the new-art badge. Tab open and close events
 * show or hide the badge and, for an accessible slot, the item.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class InventoryArtSlot : InventoryBacklightSlot
{
    [SerializeField]
    private Transform _itemParent = default;

    [SerializeField]
    private Badge _badge = default;

    private InventoryArtSlotItem _item = default;
    private InventoryArtTab _tab = default;

    public void Init(InventoryArtSlotItem item, InventoryArtTab tab, bool isNew)
    {
        // Reassigning the same item instance returns early, so the badge keeps its state and isNew
        // is ignored.
        if (_item.AreInstanceIdsEqual(item))
        {
            return;
        }

        HidePreviousItem();
        _item = item;
        _tab = tab;
        InitItem();
        UpdateBadgeState(isNew);
    }

    private void InitItem()
    {
        _item.transform.SetParent(_itemParent, false);
        _item.Show();
    }

    private void HidePreviousItem()
    {
        // An item that has been moved under another slot's parent since it was assigned here is
        // left visible for that slot.
        if (_item != null && _item.transform.IsChildOf(_itemParent))
        {
            _item.Hide();
        }
    }

    private void UpdateBadgeState(bool state)
    {
        if (state)
        {
            _badge.Enable();
        }
        else
        {
            _badge.Disable();
        }
    }

    public override void OnTabOpen()
    {
        _badge.Show();

        if (isAccessible && _item != null)
        {
            _item.Show();
        }
    }

    public override void OnTabClose()
    {
        _badge.Hide();

        if (isAccessible && _item != null)
        {
            _item.Hide();
        }
    }

    public void OnPress()
    {
        if (isAccessible && _item != null)
        {
            _badge.Disable();
            _tab.OpenArt(_item.artName);
        }
    }
}
