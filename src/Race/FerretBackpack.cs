/*
 * A UI backpack that hands out slot items over the race. Init reparents it under RaceInventory,
 * locks the slots, binds the animator behaviours and subscribes to UI and inventory events. Run
 * starts a coroutine that shows the backpack, then loops while running: it asks the slot
 * controller for the next item, opens, waits, closes and either calls onUse or refuses. The
 * animator behaviours report show and open states, and the coroutine polls them. Stop only clears
 * the running flag, so the coroutine finishes its current step and then hides.
 */
using System;
using System.Collections;

using UnityEngine;

using DALRITRO.Utilities;

namespace Race
{
    public class FerretBackpack : MonoBehaviour
    {
        public enum OpenState
        {
            Closed,
            Opening,
            Open,
            Closing
        }

        public enum ShowState
        {
            Hidden,
            Showing,
            Shown,
            Hiding
        }

        // Definitions

        private static readonly int kIsOpenBoolHash     = Animator.StringToHash("IsOpen");
        private static readonly int kIsShownBoolHash    = Animator.StringToHash("IsShown");

        // Inspector

        [SerializeField]
        private Animator _animator = null;

        [SerializeField]
        private FerretModificatorSlotsController _slotController = null;

        // Variables

        private Action _onUse;

        /// <summary>
        /// Mirrors the animator as reported by the state behaviours; the coroutine and the Show,
        /// Hide, Open and Close guards depend on these values.
        /// </summary>
        private ShowState _showState = ShowState.Hidden;
        private OpenState _openState = OpenState.Closed;

        /// <summary>
        /// False from the start of a run until the backpack has hidden again.
        /// </summary>
        private bool _isReady = true;
        private bool _isRunning = false;
        private bool _isInventoryOpened = false;
        /// <summary>
        /// Tracks the race UI's visibility; Show and Hide act without force only while it is true.
        /// </summary>
        private bool _isUIShown = true;

        // Properties

        public bool isReady => _isReady;

        // Unity Functions

        private void OnDestroy()
        {
            Unsubscribe();
        }

        // Functions

        public void Init(Action onUse)
        {
            _onUse = onUse;

            InitHierarchy();
            InitSlotController();
            InitStateMachineBehaviours();
            Subscribe();
        }

        public void Run()
        {
            // Each call starts a new coroutine; _isReady is not checked here.
            StartCoroutine(RunCoroutine());
        }

        public void Stop()
        {
            // Only the flag changes; the coroutine notices it at its next check.
            _isRunning = false;
        }

        // Internal

        private IEnumerator RunCoroutine()
        {
            _isReady = false;
            _isRunning = true;

            Show();

            while (_isRunning)
            {
                // Waits for Shown; after Stop, it keeps waiting only while a Showing animation is
                // still running.
                while ((_showState != ShowState.Shown) && (_isRunning || (_showState == ShowState.Showing)))
                {
                    yield return null;
                }

                if (!_isRunning)
                {
                    break;
                }

                // When there is no next item, the loop waits a frame and asks again.
                if (_slotController.Next())
                {
                    Open();
                    // Leaves once fully Open and the slot controller is inactive; after Stop,
                    // being Open alone is enough.
                    while ((_openState != OpenState.Open) || (_isRunning && _slotController.isActive))
                    {
                        yield return null;
                    }

                    // Close acts only from Open, which the wait above guarantees.
                    Close();
                    while (_openState != OpenState.Closed)
                    {
                        yield return null;
                    }

                    // Runs only after the close animation has finished.
                    HandleCarriage();
                }
                else
                {
                    yield return null;
                }
            }
            Hide(); 
            // If Hide acted, IsShown is false and the loop waits for Hidden; if the UI was hidden
            // and Hide did nothing, IsShown stays true and the loop ends at once.
            while (!_animator.GetBool(kIsShownBoolHash) && (_showState != ShowState.Hidden))
            {
                yield return null;
            }

            _isReady = true;
        }

        private void HandleCarriage()
        {
            if (_isRunning)
            {
                // An item is used only if the run is still active; otherwise it goes back through
                // Refuse.
                _onUse();
            }
            else
            {
                _slotController.Refuse();
            }
        }

        // States

        private void Open()
        {
            // Acts only from Closed; slots unlock unless the race inventory is open.
            if (_openState == OpenState.Closed)
            {
                _animator.SetBool(kIsOpenBoolHash, true);
                
                if (!_isInventoryOpened)
                {
                    _slotController.isLocked = false;
                }
            }
        }

        private void Close()
        {
            // Acts only from Open, and relocks the slots so nothing is taken while closed.
            if (_openState == OpenState.Open)
            {
                _animator.SetBool(kIsOpenBoolHash, false);
                _slotController.isLocked = true;
            }
        }

        private void Show(bool force = false)
        {
            // The force flag lets UI show events bypass _isUIShown; slots register on show and
            // unregister on hide.
            if ((_showState == ShowState.Hidden) && _isRunning && (_isUIShown || force))
            {
                _animator.SetBool(kIsShownBoolHash, true);
                _slotController.Register();
            }
        }

        private void Hide(bool force = false)
        {
            if ((_showState == ShowState.Shown) && (_isUIShown || force))
            {
                _animator.SetBool(kIsShownBoolHash, false);
                _slotController.Unregister();
            }
        }

        // Initializers

        private void InitHierarchy()
        {
            // Reparents under RaceInventory with a reset local pose; as first sibling it is drawn
            // before the others.
            Transform parent = RaceInventory.I.transform;
            RectTransform rectTransform = transform as RectTransform;

            rectTransform.SetParent(parent);

            rectTransform.anchoredPosition = Vector2.zero;
            rectTransform.localRotation = Quaternion.identity;
            rectTransform.localScale = Vector3.one;
            rectTransform.SetAsFirstSibling();
        }

        private void InitSlotController()
        {
            _slotController.Register();
            _slotController.Unregister();

            // Slots start locked; only Open unlocks them.
            _slotController.isLocked = true;
        }

        private void InitStateMachineBehaviours()
        {
            // Every instance of each behaviour type in the animator gets bound, not just the
            // first.
            foreach (FerreBackpackShowAnimatorBehaviour showBehaviour in _animator.GetBehaviours<FerreBackpackShowAnimatorBehaviour>())
            {
                showBehaviour.Init(OnShowStateChanged);
            }

            foreach (FerreBackpackOpenAnimatorBehaviour openBehaviour in _animator.GetBehaviours<FerreBackpackOpenAnimatorBehaviour>())
            {
                openBehaviour.Init(OnOpenStateChanged); 
            }
        }

        // Callbacks

        // Controller

        private void OnShowStateChanged(ShowState state)
        {
            _showState = state;
        }

        private void OnOpenStateChanged(OpenState state)
        {
            _openState = state;
        }

        // UI

        private void OnUIShow(bool instantly)
        {
            _isUIShown = true;
            // Forced, so the backpack shows again when the UI returns while a run is waiting in
            // the Hidden state.
            Show(true);
        }

        private void OnUIHide(bool instantly)
        {
            _isUIShown = false;
            Hide(true);
        }

        // RaceInventory

        private void OnInventoryStateChanged(bool opened)
        {
            _isInventoryOpened = opened;

            // The inventory state matters only while open or opening; an open inventory locks the
            // slots and a closed one unlocks them.
            switch (_openState)
            {
                case OpenState.Open:
                case OpenState.Opening:
                    _slotController.isLocked = opened; 
                    break;
            }
        }

        // Subscriptions

        private void Subscribe()
        {
            RaceUIController ui = UnitySemiSingleton<BaseRaceManager>.I.uiController;

            ui.onShow += OnUIShow;
            ui.onHide += OnUIHide;

            RaceInventory.onStateChanged += OnInventoryStateChanged;
        }

        private void Unsubscribe()
        {
            // During teardown the race manager may already be gone, so the UI events are skipped;
            // the static inventory event is always removed.
            if (!UnitySemiSingleton<BaseRaceManager>.isDestroyed)
            {
                RaceUIController ui = UnitySemiSingleton<BaseRaceManager>.I.uiController;

                ui.onShow -= OnUIShow;
                ui.onHide -= OnUIHide;
            }

            RaceInventory.onStateChanged -= OnInventoryStateChanged; 
        }
    }
}
