/*
 * A slot holds one shared art item instance. Init reparents the item under the slot's item parent
 * and activates it, after hiding the previous item. It skips all of this when given the same
 * instance. Shake punches the item sideways, OpenArt forwards to the inventory, and a press is
 * routed to SWE_Manager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DALRITRO.Utilities;

public class SWE_InventoryArtSlot : InventoryBacklightSlot
{
  [SerializeField] private Transform _itemParent;

  private RectTransform _itemRectTransform;
  private Tween _shakeTween;

  private SWE_Inventory _inventory;
  private InventoryArtSlotItem _item;

  /// <summary>
  /// An empty slot reports ArtName.NONE.
  /// </summary>
  public ArtName artName => _item != null ? _item.artName : ArtName.NONE;

//  PUBLIC METHODS

  public void Init(SWE_Inventory inventory, InventoryArtSlotItem item)
  {
    if (_item.AreInstanceIdsEqual(item))
    {
      return;
    }
    HidePreviousItem();
    
    _inventory = inventory;
    _item = item;
    _itemRectTransform = _item.GetComponent<RectTransform>();
    InitItem();
  }

  private void InitItem()
  {
    _itemRectTransform.SetParent(_itemParent, false);
    _item.gameObject.SetActive(true);
  }

  private void HidePreviousItem()
  {
    // Items are shared per art name and can move to another slot on a rebuild. The previous item
    // is hidden only while it is still parented here, so an item another slot now shows stays
    // visible.
    if (_itemRectTransform != null && _itemRectTransform.IsChildOf(_itemParent))
    { 
      _item.gameObject.SetActive(false);
    }
  }

  public void Shake()
  {
    if (null == _itemRectTransform)
    {
      return;
    }

    // The running shake is completed first, so repeated presses don't stack the punch offsets.
    _shakeTween.CompleteSafe();
    // The punch offsets x by -1.5 over 0.5 s with 8 vibrations and elasticity 1.
    _shakeTween = _itemRectTransform.DOPunchAnchorPos(new Vector3(-1.5f, 0, 0), 0.5f, 8, 1);
  }

  public void OpenArt()
  {
    if (null != _inventory)
    {
      _inventory.OpenArt(artName);
    }
  }

  public void OnPress()
  {
    SWE_Manager.I.OnInventorySlotPress(this);
  }
}
