/*
 * Fans calls out to every registered slot controller, so they share one stash, generator,
 * modificator controller and blocking state. Controllers may register before or after Init: those
 * present at Init are initialized then, and later ones at registration. Every registered
 * controller is cast to IMasterDependentModificatorSlotsController. One that does not implement it
 * throws InvalidCastException on the first forwarded call.
 */
using System.Collections;
using System.Collections.Generic;

public class MasterModificatorSlotsController
{
    /// <summary>
    /// Walks each controller's slots in registration order and yields them as one sequence.
    /// Registering or unregistering a controller during iteration makes the list enumerator throw.
    /// </summary>
    public class SlotEnumerable : IEnumerable<BaseModificatorSlot>
    {
        private MasterModificatorSlotsController _owner;

        public SlotEnumerable(MasterModificatorSlotsController owner)
        {
            _owner = owner;
        }

        public IEnumerator<BaseModificatorSlot> GetEnumerator()
        {
            foreach (BaseModificatorSlotsController controller in _owner._controllers)
            {
                IEnumerable<BaseModificatorSlot> slots = controller.slots;
                foreach (BaseModificatorSlot slot in slots)
                {
                    yield return slot;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
    private List<BaseModificatorSlotsController> _controllers = new List<BaseModificatorSlotsController>(8);
    private SlotEnumerable _slotEnumerable;
    private AModificatorStash _modificatorStash;
    private AModificatorGenerator _modificatorGenerator;
    private ModificatorController _modificatorController;
    private BaseModificatorSlot _blockingSlot;
    private bool _isInited;
    private bool _isBlocked;

    public BaseModificatorSlot blockingSlot
    {
        get { return _blockingSlot; }
    }

    public bool isBlocked
    {
        get { return _isBlocked; }
    }

    public IEnumerable<BaseModificatorSlot> slots
    {
        get { return _slotEnumerable; }
    }

    public MasterModificatorSlotsController()
    {
        _slotEnumerable = new SlotEnumerable(this);
    }

    /// <summary>
    /// Duplicates are not checked, so a controller registered twice receives each forwarded call
    /// twice.
    /// </summary>
    public void Register(BaseModificatorSlotsController controller)
    {
        _controllers.Add(controller);
        if (_isInited)
        {
            InitController(controller);
        }
    }

    /// <summary>
    /// Removes only the first matching entry, and does nothing if the controller is absent.
    /// </summary>
    public void Unregister(BaseModificatorSlotsController controller)
    {
        _controllers.Remove(controller);
    }

    public void Init(AModificatorStash modificatorStash, AModificatorGenerator modificatorGenerator, ModificatorController modificatorController)
    {
        _isInited = true;
        _modificatorStash = modificatorStash;
        _modificatorGenerator = modificatorGenerator;
        _modificatorController = modificatorController;

        for (int i = 0, count = _controllers.Count; i < count; i++)
        {
            InitController(_controllers[i]);
        }
    }

    /// <summary>
    /// Forwards the new pair to registered controllers. Controllers registered later get it through
    /// InitController, which reads the same fields. This method does not set _isInited.
    /// </summary>
    public void SetStashAndGenerator(AModificatorStash modificatorStash, AModificatorGenerator modificatorGenerator)
    {
        _modificatorStash = modificatorStash;
        _modificatorGenerator = modificatorGenerator;
        for (int i = 0, count = _controllers.Count; i < count; i++)
        {
            BaseModificatorSlotsController controller = _controllers[i];
            ((IMasterDependentModificatorSlotsController)controller).SetStashAndGenerator(_modificatorStash, _modificatorGenerator);
        }
    }

    /// <summary>
    /// Remembers the exempt slot so blockingSlot can report it, then forwards to each controller.
    /// </summary>
    public void BlockExcept(BaseModificatorSlot except)
    {
        _isBlocked = true;
        _blockingSlot = except;
        for (int i = 0, count = _controllers.Count; i < count; i++)
        {
            BaseModificatorSlotsController controller = _controllers[i];
            ((IMasterDependentModificatorSlotsController)controller).BlockExcept(except);
        }
    }

    /// <summary>
    /// Sets the blocked flag but keeps any earlier _blockingSlot.
    /// </summary>
    public void BlockAll()
    {
        _isBlocked = true;
        for (int i = 0, count = _controllers.Count; i < count; i++)
        {
            BaseModificatorSlotsController controller = _controllers[i];
            ((IMasterDependentModificatorSlotsController)controller).BlockAll();
        }
    }

    /// <summary>
    /// Clears the slot and flag only after every controller has been unblocked.
    /// </summary>
    public void UnblockAll()
    {
        for (int i = 0, count = _controllers.Count; i < count; i++)
        {
            BaseModificatorSlotsController controller = _controllers[i];
            ((IMasterDependentModificatorSlotsController)controller).UnblockAll();
        }
        _blockingSlot = null;
        _isBlocked = false;
    }

    private void InitController(BaseModificatorSlotsController controller)
    {
        ((IMasterDependentModificatorSlotsController)controller).Init(_modificatorStash, _modificatorGenerator, _modificatorController);
    }
}
