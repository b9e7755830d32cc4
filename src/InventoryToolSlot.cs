/*
 * Shows a tool item in an inventory slot with its count, frame, corner marker and new badge. Init
 * reparents and activates the given item, and deactivates the previous item if it is still under
 * this slot.
 */
using UnityEngine;
using UnityEngine.UI;
using DALRITRO.Utilities;

public class InventoryToolSlot : InventorySlotBase
{
    [SerializeField]
    private Transform _itemParent = default;

    [SerializeField]
    private Text _countText = default;

    [SerializeField]
    private GameObject _corner = default;

    [SerializeField]
    private InventorySlotFrame _frame = default;

    [SerializeField]
    private Badge _badge = default;

    private SlotItem _item = default;

    public void Init(int count, SlotItem item, bool isNew = false)
    {
        // The count is written before the same-item check. Repeated Init with one instance
        // therefore still updates the number but leaves the frame, corner and badge unchanged.
        SetCount(count.ToString());

        if (_item.AreInstanceIdsEqual(item))
        {
            return;
        }

        DisablePreviousItem();
        InitItem(item);
        _frame.Init(item.frame);
        // The corner is shown only for items that are not singular.
        SetCornerActive(!item.isSingular);
        UpdateBadgeState(isNew);
    }

    private void InitItem(SlotItem item)
    {
        _item = item;
        _item.transform.SetParent(_itemParent, false);
        _item.gameObject.SetActive(true);
    }

    private void DisablePreviousItem()
    {
        if (null != _item && _item.transform.IsChildOf(_itemParent))
        {
            _item.gameObject.SetActive(false);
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

    public void DisableBadge()
    {
        _badge.Disable();
    }

    private void SetCount(string count)
    {
        _countText.text = count;
    }

    private void SetCornerActive(bool isActive)
    {
        _corner.SetActive(isActive);
    }
}
