/*
 * Runs the inventory column of modificator slots. A generator picks names, and each name is drawn
 * as a UI controller from a per-name pool and placed into a free slot. Occupied slots stay packed
 * from index 0 in _occupiedSlots, while unused ones sit on a stack. When a slot expires, the stash
 * is charged, later slots move up and the gap is refilled. Shuffle returns every shown modificator
 * to the generator, shakes the bag and deals a new set; ShuffleWait lets coroutines wait for it to
 * end. Init registers this controller, and InitInternal builds pools and slots before any filling.
 */
using System.Collections;
using System.Collections.Generic;
using BitStrap;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using DALRITRO.Items;
using DALRITRO.Utilities;
using UnityEngine;
using DOTween = DG.Tweening.DOTween;

public class InventoryModificatorSlotsController
    : BaseModificatorSlotsController<InventoryModificatorSlot, InventoryModificatorSlotsController>
{
    public enum TimeMode
    {
        Scaled,
        Unscaled
    }

    /// <summary>
    /// Coroutine yield object that keeps waiting while a shuffle is running. One instance is shared
    /// through shuffleWait.
    /// </summary>
    public class ShuffleWait : CustomYieldInstruction
    {
        private InventoryModificatorSlotsController _owner;

        public ShuffleWait(InventoryModificatorSlotsController owner)
        {
            _owner = owner;
        }

        public override bool keepWaiting
        {
            get { return _owner._isShuffling; }
        }
    }

    /// <summary>
    /// Enumerates every slot in the array, occupied or not, typed as the base slot class.
    /// </summary>
    public class SlotEnumerable : IEnumerable<BaseModificatorSlot>
    {
        private InventoryModificatorSlotsController _owner;

        public SlotEnumerable(InventoryModificatorSlotsController owner)
        {
            _owner = owner;
        }

        public IEnumerator<BaseModificatorSlot> GetEnumerator()
        {
            foreach (InventoryModificatorSlot slot in _owner._slots)
            {
                yield return slot;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
    [SerializeField] private Transform _poolRoot;
    [SerializeField] private RectTransform[] _points;
    [SerializeField] private RectTransform _zeroPoint;
    [SerializeField] private RectTransform _bag;
    [SerializeField] private InventoryModificatorSlot[] _slots;
    [SerializeField] private BagShakePreset _shakePreset;
    private SlotEnumerable _slotEnumerable;
    private Dictionary<ModificatorName, ComponentRootPool<BaseUIModificatorController>> _pools = 
        new Dictionary<ModificatorName, ComponentRootPool<BaseUIModificatorController>>(Comparers.ModificatorNameComparer);
    /// <summary>
    /// Indexed by slot position. Entries from 0 up to countUsedSlots - 1 are filled and the rest
    /// are null.
    /// </summary>
    private InventoryModificatorSlot[] _occupiedSlots;
    /// <summary>
    /// Holds free slots; popping takes the most recently freed one.
    /// </summary>
    private Stack<InventoryModificatorSlot> _freeSlots;
    private TimeMode _timeMode;
    private ShuffleWait _shuffleWait;
    private bool _isShuffling;

    public override IEnumerable<BaseModificatorSlot> slots
    {
        get { return _slotEnumerable; }
    }

    public ShuffleWait shuffleWait
    {
        get { return _shuffleWait; }
    }

    public TimeMode timeMode
    {
        get { return _timeMode; }
        set { _timeMode = value; }
    }

    public bool isTimeIndependent
    {
        get { return _timeMode == TimeMode.Unscaled; }
    }

    public int countUsedSlots
    {
        get { return _slots.Length - _freeSlots.Count; }
    }

    public int countFreeSlots
    {
        get { return _freeSlots.Count; }
    }

    public RectTransform[] points
    {
        get { return _points; }
    }

    public RectTransform zeroPoint
    {
        get { return _zeroPoint; }
    }

    /// <summary>
    /// Checks position 1 first and then position 0, returning the first filled one, or null if both
    /// are empty.
    /// </summary>
    public BaseModificatorSlot slotToHighlight
    {
        get
        {
            for (int i = 1; i >= 0; i--)
            {
                InventoryModificatorSlot s = _occupiedSlots[i];
                if (null != s) return s;
            }
            return null;
        }
    }

    /// <summary>
    /// Read right after a Pop, when it equals the position of the slot just taken. For example,
    /// with 3 slots all free, one Pop leaves 2, giving 3 - 2 - 1 = 0; the next Pop gives 1.
    /// </summary>
    private int lastFreeIndex
    {
        get { return _slots.Length - _freeSlots.Count - 1; }
    }

    /// <summary>
    /// Built once per instance so that slots and shuffleWait return the same objects on every call.
    /// </summary>
    protected InventoryModificatorSlotsController()
    {
        _slotEnumerable = new SlotEnumerable(this);
        _shuffleWait = new ShuffleWait(this);
    }

    /// <summary>
    /// Detaches the expire handlers before unregistering, so slots no longer call back into this
    /// controller.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        ClearSlots();
        Unregister();
    }

    /// <summary>
    /// Builds pools before slots. Filling starts only later, through RunModificators or Shuffle.
    /// </summary>
    protected override void InitInternal()
    {
        base.InitInternal();
        InitPools();
        InitSlots();
    }

    public void Init()
    {
        Register();
    }

    /// <summary>
    /// Fills every free slot the generator can supply.
    /// </summary>
    public void RunModificators()
    {
        UpdateFreeSlots();
    }

    /// <summary>
    /// Returns each held UI controller and pushes the slot back. Unlike on expiry, the stash is not
    /// charged here.
    /// </summary>
    public void FreeAllSlots()
    {
        for (int i = 0, count = _occupiedSlots.Length; i < count; i++)
        {
            InventoryModificatorSlot slot = _occupiedSlots[i];
            if (null != slot)
            {
                slot.UnacquireController();
                _freeSlots.Push(slot);
                _occupiedSlots[i] = null;
            }
        }
    }

    public void Shuffle()
    {
        StartCoroutine(ShuffleCoroutine());
    }

    /// <summary>
    /// Only occupied slots start blinking, while StopBlinking stops every slot.
    /// </summary>
    public void StartBlinking(bool isIndependentUpdate)
    {
        for (int i = 0, count = _occupiedSlots.Length; i < count; i++)
        {
            InventoryModificatorSlot slot = _occupiedSlots[i];
            if (null != slot)
            {
                slot.StartBlinking(isIndependentUpdate);
            }
        }
    }

    public void StopBlinking()
    {
        for (int i = 0, count = _slots.Length; i < count; i++)
        {
            InventoryModificatorSlot slot = _slots[i];
            if (null != slot)
            {
                slot.StopBlinking();
            }
        }
    }

    /// <summary>
    /// Keeps _blockingSlot usable while every other slot is blocked.
    /// </summary>
    protected override void BlockInternal()
    {
        for (int i = 0, count = _slots.Length; i < count; i++)
        {
            InventoryModificatorSlot slot = _slots[i];
            if (null != slot && slot != _blockingSlot)
            {
                slot.isBlocked = true;
            }
        }
    }

    protected override void UnblockInternal()
    {
        for (int i = 0, count = _slots.Length; i < count; i++)
        {
            InventoryModificatorSlot slot = _slots[i];
            if (null != slot)
            {
                slot.isBlocked = false;
            }
        }
    }

    protected override void LockSlots()
    {
        for (int i = 0, count = _slots.Length; i < count; i++)
        {
            InventoryModificatorSlot slot = _slots[i];
            if (null != slot)
            {
                slot.backlight.Lock();
            }
        }
    }

    /// <summary>
    /// Unlocks the backlight only of slots holding a controller, so empty slots stay locked.
    /// </summary>
    protected override void UnlockSlots()
    {
        for (int i = 0, count = _slots.Length; i < count; i++)
        {
            InventoryModificatorSlot slot = _slots[i];
            if (null != slot && null != slot.controller)
            {
                slot.backlight.Unlock();
            }
        }
    }

    /// <summary>
    /// Marks the shuffle as running and returns every shown modificator to the generator. It then
    /// waits for the longest slot animation, so all slots have reached the bag. WaitForSeconds
    /// counts scaled time.
    /// </summary>
    private IEnumerator ShuffleToBag()
    {
        _isShuffling = true;

        float max = 0;
        for (int i = 0, count = _occupiedSlots.Length; i < count; i++)
        {
            InventoryModificatorSlot slot = _occupiedSlots[i];
            if (null != slot)
            {
                // IMPORTANT: remove refused from generator BEFORE SLOT's declining!
                ModificatorName refusedName = slot.controller.name;
                _generator.Refuse(refusedName);
                slot.RefuseController();

                // calculate max duration of slot declining
                float duration = slot.MoveToBag();
                max = Mathf.Max(max, duration);
            }
        }

        yield return new WaitForSeconds(max);
    }

    /// <summary>
    /// Frees all slots, then shakes the bag's rotation and anchored position together for the
    /// preset duration. Both tweens share that duration, and only the position tween is awaited.
    /// </summary>
    private IEnumerator ShuffleInBag()
    {
        FreeAllSlots();

        float duration = _shakePreset.duration;

        BagShakePreset.Data linearData = _shakePreset.linear;
        BagShakePreset.Data angularData = _shakePreset.angular;

        _bag.DOShakeRotation(duration, angularData.strength, angularData.vibrato, angularData.randomness, angularData.fadeOut);
        Tweener shake = DOTweenModuleUI.DOShakeAnchorPos(_bag, duration, linearData.strength, linearData.vibrato, linearData.randomness, false, linearData.fadeOut);
        yield return shake.WaitForCompletion();
    }

    /// <summary>
    /// Refills the slots and clears the flag last, which releases anything yielding on shuffleWait.
    /// </summary>
    private void ShuffleFromBag()
    {
        UpdateFreeSlots();
        _isShuffling = false;
    }

    /// <summary>
    /// Runs the three stages in order, and _isShuffling stays true from the first stage until the
    /// refill has run.
    /// </summary>
    private IEnumerator ShuffleCoroutine()
    {
        yield return ShuffleToBag();
        yield return ShuffleInBag();
        ShuffleFromBag();
    }

    private void ClearSlots()
    {
        for (int i = 0, count = _slots.Length; i < count; i++)
        {
            InventoryModificatorSlot s = _slots[i];
            if (null != s)
            {
                s.onExpire -= OnSlotExpire;
            }
        }
    }

    /// <summary>
    /// Creates one pool per UI controller whose name has a modificator in the modificator
    /// controller. Each pool is sized to the slot count, so every slot could show the same kind,
    /// and each pooled instance is bound to that modificator. Names without a modificator get no
    /// pool. Dictionary.Add throws if two controllers share a name.
    /// </summary>
    private void InitPools()
    {
        int count = _slots.Length;

        UIModificatorControllerContainer ctns = _container;
        BaseUIModificatorController[] controllers = ctns.array;
        for (int i = 0, length = controllers.Length; i < length; i++)
        {
            BaseUIModificatorController controller = controllers[i];
            ModificatorName name = controller.name;
            BaseModificator modificator = _controller.GetModificator(name);
            if (null != modificator)
            {
                ComponentRootPool<BaseUIModificatorController> pool = new ComponentRootPool<BaseUIModificatorController>(count, controller, _poolRoot);
                for (int j = 0, count2 = pool.list.Count; j < count2; j++)
                {
                    BaseUIModificatorController ctn = pool.list[j];
                    ctn.Init(modificator);
                }
                _pools.Add(name, pool);
            }
        }
    }

    /// <summary>
    /// Subscribes to each slot's expiry and pushes slots in array order, so the last slot in _slots
    /// is popped first.
    /// </summary>
    private void InitSlots()
    {
        int capacity = _slots.Length;
        _occupiedSlots = new InventoryModificatorSlot[capacity];
        _freeSlots = new Stack<InventoryModificatorSlot>(capacity);

        for (int i = 0; i < capacity; i++)
        {
            InventoryModificatorSlot s = _slots[i];
            s.Init(this);
            s.onExpire += OnSlotExpire;
            _freeSlots.Push(s);
        }
    }

    /// <summary>
    /// Fills free slots while the generator can still produce. If a generated name has no pool the
    /// popped slot goes back on the free stack and filling stops for this pass.
    /// </summary>
    private void UpdateFreeSlots()
    {
        while (_freeSlots.Count > 0 && _generator.canGenerate)
        {
            InventoryModificatorSlot slot = _freeSlots.Pop();
            ModificatorName name = _generator.Generate();

            ComponentRootPool<BaseUIModificatorController> pool = null;
            _pools.TryGetValue(name, out pool);

            if (null != pool)
            {
                // Takes a pooled controller and parents it under the slot's transform.
                BaseUIModificatorController controller = pool.Pop(slot.transform);
                // The index is computed after the Pop; see lastFreeIndex.
                int index = lastFreeIndex;
                slot.Acquire(index, controller);

                _occupiedSlots[index] = slot;
                // A slot filled while blocking is active is blocked too, unless it is the blocking
                // slot.
                if (_isBlocked)
                {
                    slot.isBlocked = slot != _blockingSlot;
                }
            }
            else
            {
                _freeSlots.Push(slot);
                break;
            }
        }

        // Highlight and up/down links are rebuilt after every fill, because slot positions may
        // have changed.
        SetProperSlotActive();
        UpdateBacklightRoutes();
    }

    /// <summary>
    /// Charges the stash for the used modificator, frees the slot and moves every later occupied
    /// slot up one position. This keeps the filled part packed from 0, which lastFreeIndex relies
    /// on. For example, with slots at 0, 1 and 2 and slot 1 expiring, the slot at 2 moves to 1 and
    /// the refill goes into position 2.
    /// </summary>
    private void OnSlotExpire(int slotIndex, ModificatorName name)
    {
        InventoryModificatorSlot slot = _occupiedSlots[slotIndex];

        _stash.UseModificator(name);
        _freeSlots.Push(slot);

        _occupiedSlots[slotIndex] = null;

        // offset slots
        int count = _occupiedSlots.Length;
        int index = slotIndex;
        for (int i = slotIndex + 1; i < count; i++)
        {
            InventoryModificatorSlot s = _occupiedSlots[i];
            if (null != s)
            {
                _occupiedSlots[s.index] = null;
                s.index = index++;
                _occupiedSlots[s.index] = s;
            }
        }

        // update free slots on updated scene
        UpdateFreeSlots();
    }

    /// <summary>
    /// Links each occupied slot's backlight to its neighbours: i - 1 as up and i + 1 as down. Links
    /// are cleared first, so none point at a slot freed since the last pass.
    /// </summary>
    private void UpdateBacklightRoutes()
    {
        for (int i = 0, count = _occupiedSlots.Length; i < count; i++)
        {
            InventoryModificatorSlot thisSlot = _occupiedSlots[i];
            if (null != thisSlot)
            {
                BacklightRoute route = thisSlot.backlight.route;
                route.up = null;
                route.down = null;

                // try setting top
                if (i > 0)
                {
                    InventoryModificatorSlot topSlot = _occupiedSlots[i - 1];
                    if (null != topSlot)
                    {
                        route.up = topSlot.backlight;
                    }
                }

                // try setting bottom
                if (i < count - 1)
                {
                    InventoryModificatorSlot botSlot = _occupiedSlots[i + 1];
                    if (null != botSlot)
                    {
                        route.down = botSlot.backlight;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Highlights the slot from slotToHighlight in the RaceMain zone. If its backlight is
    /// inaccessible and the controller is not locked, it is unlocked first. With nothing to
    /// highlight, the zone's current backlight is discarded.
    /// </summary>
    private void SetProperSlotActive()
    {
        BaseModificatorSlot slot = slotToHighlight;
        if (null != slot)
        {
            UIBacklightButton backlight = slot.backlight;
            if (!backlight.isAccessible && !_isLocked)
            {
                backlight.Unlock();
            }
            _zoneManager.ShowBacklight(ZoneName.RaceMain, backlight);
        }
        else
        {
            _zoneManager[ZoneName.RaceMain].DiscardCurrentBacklight();
        }
    }
}
