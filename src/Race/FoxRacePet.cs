/*
 * Bag pet that lets the player shuffle the race inventory's slots. InitInternal moves the UI under
 * a placeholder inside RaceInventory, registers the shuffle backlight with the main race zone,
 * binds the shuffle button and caches the slot controller. RunInternal then shows the UI, adds the
 * input handler and runs the activities. Input on either of two buttons presses the shuffle
 * button, and each click runs at most one shuffle coroutine, which reports work to the activities
 * when it ends. Leaving only clears the animator's active flag; the UI is hidden once every
 * disappear behaviour on the animator has reported ready.
 */
using System;
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Race
{
    public class FoxRacePet : BaseBagRacePet
    {
        /// <summary>
        /// Becomes the base preset in SetBasePreset; its workingAnimationSpeed drives the animator
        /// while a shuffle runs.
        /// </summary>
        [SerializeField] private FoxRacePetPreset _preset;
        [SerializeField] private Animator _animator;
        [SerializeField] private FoxRacePetUI _ui;
        /// <summary>
        /// Registered with the main race zone in InitInput, which also turns its tip on.
        /// </summary>
        [SerializeField] private BaseBacklightButton _shuffleBacklight;
        [SerializeField] private Button _shuffleButton;

        /// <summary>
        /// Hidden at init and by ResetState, and shown by Appear.
        /// </summary>
        private GameObject _uiGameObject;

        private InventoryModificatorSlotsController _slotController;
        private RaceMainZone _inputZone;
        /// <summary>
        /// Disappear behaviours that have not reported yet; set back to their full count each time
        /// the UI is enabled.
        /// </summary>
        private int _disappearReadyCount;
        /// <summary>
        /// Guards ShuffleCoroutine so that presses made during a shuffle are dropped.
        /// </summary>
        private bool _isShuffling;

        private static readonly int kIsActiveBoolHash = Animator.StringToHash("IsActive");
        private static readonly int kIsWorkingBoolHash = Animator.StringToHash("IsWorking");
        private static readonly int kDefaultTailStateHash = Animator.StringToHash("Awaiting");
        private static readonly int kDefaultButtonStateHash = Animator.StringToHash("Button Awaiting");

        private const float kNormalAnimationSpeed = 1f;

        protected FoxRacePet()
        {
            _petName = PetName.Fox;
        }

        protected override void SetBasePreset()
        {
            _basePreset = _preset;
        }

        /// <summary>
        /// Does the same stop-and-leave as OnDone, but only after the base cancellation.
        /// </summary>
        public override void Cancel()
        {
            base.Cancel();

            _activities.Stop();
            Leave();
        }

        /// <summary>
        /// InitUI and InitInput must run before RunInternal, because Appear needs _uiGameObject and
        /// AddInputHandler needs _inputZone.
        /// </summary>
        protected override void InitInternal(RacePetController petController)
        {
            InitUI();
            InitInput();
            InitButton();
            InitSlotController();

            _activities.Init(OnDone);
        }

        protected override void RunInternal()
        {
            Appear();
            AddInputHandler();

            _activities.Run();
        }

        /// <summary>
        /// With the preset default of 2.5, the animator plays at 2.5 times speed while working and
        /// at 1 otherwise.
        /// </summary>
        private void SetWorkingState(bool state)
        {
            _animator.SetBool(kIsWorkingBoolHash, state);
            _animator.speed = state ? _preset.workingAnimationSpeed : kNormalAnimationSpeed;
        }

        private void ResetState()
        {
            _isRunning = false;

            AnimatorUtility.PlayDefaults(_animator, kDefaultTailStateHash, float.NegativeInfinity, -1);
            AnimatorUtility.PlayDefaults(_animator, kDefaultButtonStateHash, 1);
            _uiGameObject.SetActive(false);
        }

        /// <summary>
        /// Activating the UI fires FoxRacePetUI's OnEnable callback, so InitStateMachineBehaviours
        /// resets the disappear count before IsActive is set.
        /// </summary>
        private void Appear()
        {
            _uiGameObject.SetActive(true);
            _animator.SetBool(kIsActiveBoolHash, true);
            SetWorkingState(false);
        }

        /// <summary>
        /// Does not hide the UI; ResetState does that once OnDisappearReady has counted down.
        /// </summary>
        private void Leave()
        {
            _animator.SetBool(kIsActiveBoolHash, false);
            RemoveInputHandler();
        }

        private void Shuffle()
        {
            if (_isShuffling) return;

            StartCoroutine(ShuffleCoroutine());
        }

        private IEnumerator ShuffleCoroutine()
        {
            _isShuffling = true;

            SetWorkingState(true);

            _slotController.Shuffle();
            // MakeWork is reported only after the slot controller's shuffle wait has finished.
            yield return _slotController.shuffleWait;

            _activities.MakeWork();

            SetWorkingState(false);

            _isShuffling = false;
        }

        /// <summary>
        /// Any vehicle state ordered at or after PerformingFinalTurn cancels the pet.
        /// </summary>
        private void OnVehicleStateChanged(VehicleState state)
        {
            if (state >= VehicleState.PerformingFinalTurn)
            {
                Cancel();
            }
        }

        private void OnDone()
        {
            _activities.Stop();
            Leave();
        }

        /// <summary>
        /// With two behaviours the count goes 2, 1, 0, and the second call resets the state; the
        /// &lt;= 0 test also covers extra calls.
        /// </summary>
        private void OnDisappearReady()
        {
            _disappearReadyCount -= 1;

            if (_disappearReadyCount <= 0)
            {
                ResetState();
            }
        }

        private void OnUIEnable()
        {
            InitStateMachineBehaviours();
        }

        /// <summary>
        /// Sends hardware input through the button itself, so it goes through onClick and shares
        /// the _isShuffling guard with clicks.
        /// </summary>
        private void InputHandler(InputPlayer player)
        {
            if (player.GetButtonDown(3) ||
                player.GetButtonDown(27))
            {
                UIButtonHelper.Press(_shuffleButton);
            }
        }

        private void InitStateMachineBehaviours()
        {
            var behaviours = _animator.GetBehaviours<FoxRacePetDisappearStateAnimatorBehaviour>();
            var count = behaviours.Length;

            for (var i = 0; i < count; i++)
            {
                behaviours[i].Init(OnDisappearReady);
            }

            _disappearReadyCount = count;
        }

        private void InitButton()
        {
            // Clearing first keeps repeated initialisation from stacking several Shuffle
            // listeners.
            _shuffleButton.onClick.RemoveAllListeners();
            _shuffleButton.onClick.AddListener(Shuffle);
        }

        private void InitInput()
        {
            _inputZone = BaseRaceManager.I.raceZoneManager.mainZone;
            _inputZone.AddBacklight(_shuffleBacklight);

            _shuffleBacklight.SetTipActive();
            _shuffleBacklight.EnableTip();
        }

        private void InitUI()
        {
            // Searches inactive children too, and throws if RaceInventory holds no placeholder.
            var placeholder = RaceInventory.I.GetComponentInChildren<FoxRacePetPlaceholder>(true);
            ThrowIf.Object.IsNull(placeholder, "Failed to find a placeholder of FoxRacePet inside RaceInventory");

            _uiGameObject = _ui.gameObject;

            var parent = placeholder.transform;
            var uiTransform = _ui.transform;

            // Reparented with an identity local transform so the UI sits exactly on the
            // placeholder.
            uiTransform.SetParent(parent);
            uiTransform.localPosition = Vector3.zero;
            uiTransform.localRotation = Quaternion.identity;
            uiTransform.localScale = Vector3.one;

            _uiGameObject.SetActive(false);

            // Registered after hiding, so the callback first fires when Appear shows the UI.
            _ui.Init(OnUIEnable);
        }

        private void InitSlotController()
        {
            var inventory = RaceInventory.I;
            _slotController = inventory.slotsController;
        }

        private void AddInputHandler()
        {
            _inputZone.AddHandler(InputHandler);
        }

        private void RemoveInputHandler()
        {
            _inputZone.RemoveHandler(InputHandler);
        }
    }
}
