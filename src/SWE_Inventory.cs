/*
 * Inventory panel singleton. Init builds maps keyed by art name, captures the available arts and
 * fills the slots. Open and Close toggle the panel behind the _isOpened guard. Each one fades the
 * eclipse, triggers the animator, plays audio, unlocks or locks the close backlights and
 * broadcasts onStateChanged. Opening an art from a slot starts a timed transformation: the big art
 * shrinks and moves to its artefact install position, fades out and is closed, while the artefact
 * starts appearing. The item then leaves the available list and the slots are marked for
 * rebuilding on the next Open. Any Art open event closes the inventory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DALRITRO.Items;
using DALRITRO.Utilities;

public class SWE_Inventory : UnitySemiSingleton<SWE_Inventory>
{
//  CONST & STATIC

  private const float kItemTransformationDelay = 2f;
  /// <summary>
  /// Tweens wait the 2 s delay and then run 3 s, so they end 5 s after OpenArt.
  /// </summary>
  private const float kItemTransformationDuration = 3f;

  private static readonly int kOpenTriggerHash = Animator.StringToHash("Open");
  private static readonly int kCloseTriggerHash = Animator.StringToHash("Close");

//  EVENTS

  public static event System.Action<bool> onStateChanged;

//  FIELDS

  [SerializeField] private UIEclipse _eclipse;
  [SerializeField] private Animator _animator;
  [SerializeField] private Transform _artParent;
  [SerializeField] private InventoryAudios _audios;

  [SerializeField] private BaseBacklight[] _closeBacklights;
  [SerializeField] private SWE_InventoryArtSlot[] _slots;
  [SerializeField] private InventoryArtSlotItem[] _itemPrefabs;

  /// <summary>
  /// Big arts and slot items are instantiated once per art name and reused on later slot rebuilds.
  /// The prefab map is filled from the serialized prefabs.
  /// </summary>
  private Dictionary<ArtName, Art> _bigArtMap;
  private Dictionary<ArtName, ArtItem> _artItemMap;
  private Dictionary<ArtName, InventoryArtSlotItem> _slotArtMap;
  private Dictionary<ArtName, InventoryArtSlotItem> _slotArtPrefabMap;

  private List<ArtItem> _availableArts;
  /// <summary>
  /// This list collects every art that went through the transformation, so
  /// LockAllTransformedArtItems can lock them later.
  /// </summary>
  private List<ArtName> _transformedArts;

  private InventoryArtTabRouteHelper _routeHelper;
  private SWE_Manager _manager;
  private ItemManager _itemManager;
  private InputZoneManager _zoneManager;
  private Art _usedArt;
  private Art _openedArt;

  /// <summary>
  /// The flag defers the slot rebuild until the next Open instead of doing it mid-transformation.
  /// </summary>
  private bool _areArtSlotsDirty;
  private bool _isOpened;

//  UNITY

  protected override void OnDestroyInternal()
  {
    base.OnDestroyInternal();
    Unsubscribe();
  }

//  INIT

  public void Init(InputZoneManager zoneManager)
  {
    // The subscription is removed in OnDestroyInternal.
    Subscribe();
    _zoneManager = zoneManager;
    _manager = SWE_Manager.I;
    _itemManager = ItemManager.I;
    _routeHelper = new InventoryArtTabRouteHelper(_slots);
    const int capacity = 7; // to avoid resize allocations
    _transformedArts = new List<ArtName>(capacity);
    _artItemMap = new Dictionary<ArtName, ArtItem>(capacity, Comparers.ArtNameComparer);
    _bigArtMap = new Dictionary<ArtName, Art>(capacity, Comparers.ArtNameComparer);
    _slotArtMap = new Dictionary<ArtName, InventoryArtSlotItem>(capacity, Comparers.ArtNameComparer);
    _slotArtPrefabMap = new Dictionary<ArtName, InventoryArtSlotItem>(capacity, Comparers.ArtNameComparer);
    // UpdateArtSlots reads both the available arts and the prefab map, so these two steps must
    // come first. Routes are set after the slots have content.
    CaptureAvailableArts();
    MapSlotItemPrefabs();
    UpdateArtSlots();
    UpdateSlotRoutes();
  }

//  SUBSCRIPTIONS

  private void Subscribe()
  {
    Art.onOpen += OnArtOpen;
  }

  private void Unsubscribe()
  {
    Art.onOpen -= OnArtOpen;
  }

  private void CaptureAvailableArts()
  {
    IEnumerable<ArtItem> arts = ItemManager.I.GetAvailableArts();
    _availableArts = new List<ArtItem>(arts);

    for (int i = 0, count = _availableArts.Count; i < count; i++)
    {
      ArtItem artItem = _availableArts[i];
      // Dictionary.Add throws if two available arts share an art name.
      _artItemMap.Add(artItem.artName, artItem);
    }
  }

  private void MapSlotItemPrefabs()
  {
    for (int i = 0, len = _itemPrefabs.Length; i < len; i++)
    {
      InventoryArtSlotItem prefab = _itemPrefabs[i];
      // A duplicate art name among the prefabs also throws here.
      _slotArtPrefabMap.Add(prefab.artName, prefab);
    }
  }

  private void InitSlot(ArtName name, SWE_InventoryArtSlot slot)
  {
    if (!_slotArtMap.TryGetValue(name, out InventoryArtSlotItem slotItem))
    {
      // The indexer throws KeyNotFoundException if no prefab was serialized for this art name.
      slotItem = Instantiate(_slotArtPrefabMap[name], _artParent, false);
      _slotArtMap[name] = slotItem;
    }

    slot.Init(this, slotItem);
    slot.Enable();
  }

  private void InitBigArt(ArtItem artItem)
  {
    if (!_bigArtMap.TryGetValue(artItem.artName, out Art bigArt))
    {
      bigArt = Instantiate(artItem.prefab, _artParent, false);
      // The instance is initialised in JamSession view only on first creation. Later calls reuse
      // it as is.
      bigArt.Init(Art.ArtView.JamSession, _zoneManager);
      _bigArtMap[artItem.artName] = bigArt;
    }
  }

//  PUBLIC METHODS

  public bool Open()
  {
    // A repeated Open returns false and changes nothing, so the caller learns whether the state
    // actually changed.
    if (_isOpened)
    {
      return false;
    }

    _isOpened = true;

    // The eclipse dims to 0.5 over 0.3 s. Close fades it back to 0.
    _eclipse.To(0.5f).During(0.3f).Fade();
    _audios.open.Play();
    _animator.SetTrigger(kOpenTriggerHash);
    UnlockCloseBacklights();
    // Slots are rebuilt only if an art was transformed since the last rebuild.
    UpdateArtSlotsIfDirty();

    onStateChanged.InvokeSafe(true);

    return true;
  }

  public bool Close()
  {
    if (!_isOpened)
    {
      return false;
    }

    _isOpened = false;

    _eclipse.To(0).During(0.3f).Fade();
    _audios.close.Play();
    _animator.SetTrigger(kCloseTriggerHash);
    LockCloseBacklights();

    onStateChanged.InvokeSafe(false);
    return true;
  }

  public void OpenArt(ArtName artName)
  {
    // On a miss, TryGetValue leaves _openedArt null, so a later CloseArt does nothing.
    if (!_bigArtMap.TryGetValue(artName, out _openedArt))
    {
      return;
    }

    _openedArt.Open();
    _itemManager.SetArtWatched(artName);
    ArtItemTransformation(_openedArt);
  }

  public void OnCloseButtonPress()
  {
    Close();
  }

  private void LockCloseBacklights()
  {
    for (int i = 0, len = _closeBacklights.Length; i < len; i++)
    {
      _closeBacklights[i].Lock();
    }
  }

  private void UnlockCloseBacklights()
  {
    for (int i = 0, len = _closeBacklights.Length; i < len; i++)
    {
      _closeBacklights[i].Unlock();
    }
  }

  private void OnArtOpen(Art a)
  {
    // Opening any art closes the inventory panel.
    Close();
  }

  private void CloseArt()
  {
    if (null != _openedArt)
    {
      _openedArt.Close();
    }
  }

  public void UseArt(ArtName artName)
  {
    // As in OpenArt, a miss leaves _usedArt null.
    if (!_bigArtMap.TryGetValue(artName, out _usedArt))
    {
      return;
    }

    _usedArt.Use();
  }

  private void ArtItemTransformation(Art art)
  {
    ScaleDownArt(art);
    MoveArt(art);
    FadeArtEclipse();
    FadeArtItem(art);
    HideTransformedItem(art.artName);
    // Input zones are locked during the transformation. SWE_WorldZone unlocks itself again on
    // artefact events.
    _manager.zoneManager.LockZones();
  }

  private void ScaleDownArt(Art scaledArt)
  {
    // The target scale comes from the matching artefact's installScale.
    float artefactScale = _manager.artefacts.GetArtefact(scaledArt.artName).installScale;
    scaledArt.itemRectTransform
      .DOScale(artefactScale, kItemTransformationDuration)
      .SetDelay(kItemTransformationDelay);
  }

  public void MoveArt(Art art)
  {
    ArtName artName = art.artName;
    // Firework also rotates to -45 degrees on z while it moves. Other arts only move.
    if (artName == ArtName.Firework)
    {
      Vector3 endRot = new Vector3(0f, 0f, -45f);
      MoveArtToInstallPosWithRot(art, endRot);
    }
    else
    {
      MoveArtToInstallPos(art);
    }
  }

  private void MoveArtToInstallPos(Art movedArt)
  {
    Vector2 installPos = _manager.artefacts.GetArtefact(movedArt.artName).installScreenPos;
    movedArt.itemRectTransform
      .DOMove(installPos, kItemTransformationDuration)
      .SetEase(Ease.OutCubic)
      .SetDelay(kItemTransformationDelay);
  }

  private void MoveArtToInstallPosWithRot(Art movedArt, Vector3 endRot)
  {
    Vector2 installPos = _manager.artefacts.GetArtefact(movedArt.artName).installScreenPos;
    Tween rotateTween = movedArt.itemRectTransform
      .DORotate(endRot, kItemTransformationDuration);

    Tween moveTween = movedArt.itemRectTransform
      .DOMove(installPos, kItemTransformationDuration)
      .SetEase(Ease.OutCubic);

    Sequence mySequence = DOTween.Sequence();
    // Both tweens are inserted at the 2 s mark, so they run in parallel with the same timing as
    // the SetDelay path.
    mySequence.Insert(kItemTransformationDelay, rotateTween);
    mySequence.Insert(kItemTransformationDelay, moveTween);
  }

  private void HideTransformedItem(ArtName artName)
  {
    // If the name isn't in the map, artItem is null and nothing is removed. The name is still
    // recorded as transformed and the slots are still marked dirty.
    _artItemMap.TryGetValue(artName, out ArtItem artItem);
    _availableArts.Remove(artItem);
    _transformedArts.Add(artName);
    _areArtSlotsDirty = true;
  }

  public void LockAllTransformedArtItems()
  {
    for (int i = 0, count = _transformedArts.Count; i < count; i++)
    {
      _itemManager.LockArt(_transformedArts[i]);
    }
  }

  private void FadeArtEclipse()
  {
    _eclipse.From(0.5f).To(0).During(kItemTransformationDuration).Wait(kItemTransformationDelay).Fade();
  }

  private void FadeArtItem(Art art)
  {
    CanvasGroup groupToFade = art.itemCanvasGroup;
    // The delay is 3 + 2 - 1 = 4 s. The 2 s fade therefore ends at 6 s, and CloseArt then closes
    // whatever _openedArt holds at that moment.
    float fadeDelay = kItemTransformationDuration + kItemTransformationDelay - 1f;
    groupToFade.DOFade(0f, 2f)
      .SetEase(Ease.Linear)
      .SetDelay(fadeDelay)
      .OnComplete(CloseArt);

    // The artefact starts appearing at 3 s, while the move and scale tweens still run until 5 s.
    CoroutineUtility.Invoke(this,
      () => _manager.artefacts.StartArtefactAppearing(art.artName),
      kItemTransformationDuration
    );
  }

  private void UpdateArtSlots()
  {
    if (_slots.IsNullOrEmpty())
    {
      return;
    }

    int slotCount = _slots.Length;

    int i = 0;
    // Arts fill slots in list order. With 5 arts and 7 slots, slots 0-4 are filled and slots 5-6
    // are disabled below. With 9 arts, only the first 7 get slots and big arts.
    for (int count = _availableArts.Count; i < count; i++)
    {
      if (i == slotCount)
      {
        break;
      }

      ArtItem artItem = _availableArts[i];
      InitSlot(artItem.artName, _slots[i]);
      InitBigArt(artItem);
    }

    while (i < slotCount)
    {
      _slots[i].Disable();
      i++;
    }
  }

  private void UpdateArtSlotsIfDirty()
  {
    if (!_areArtSlotsDirty)
    {
      return;
    }

    _areArtSlotsDirty = false;
    UpdateArtSlots();
    UpdateSlotRoutes();
  }

  /// <summary>
  /// Routes are recomputed whenever the slot contents change, so navigation follows the current
  /// slots.
  /// </summary>
  [BitStrap.Button]
  private void UpdateSlotRoutes()
  {
    _routeHelper.SetSlotRoutes();
  }
}
