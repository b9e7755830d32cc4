/*
 * Manages the pet inventory on top of InventoryBase: a bag in the world zone that opens the pet
 * panel, a badge for a newly found pet, a screen eclipse and the slot list. Init caches PetManager
 * and shows the bag only if some pet is unlocked. It then sets the badge from the new-pet flag,
 * initialises each slot whose pet the manager knows, and subscribes to events. Open and Close
 * toggle _isOpen and report the new state through onStateChanged. A pet unlocked during play shows
 * the bag, the badge and a notification. The item inventory opening, or a race starting, closes
 * the bag animation.
 */
using System;
using Localization;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_PetInventory : InventoryBase<LND_PetInventory>
    {
        private const string kPetDiscoveredNotificationKey = "Notification_PetDiscovered";




        /// <summary>
        /// Raised with true from Open and with false from Close, and only when the call actually
        /// changes the state.
        /// </summary>
        public static event Action<bool> onStateChanged;


        [Header("LND_PetInventory")]
        [SerializeField]
        private GameObject _bag;
        [SerializeField]
        private Badge _bagBadge;
        [SerializeField]
        private UIEclipse _eclipse;
        [SerializeField]
        private LND_PetInventoryAudio _audios;
        [SerializeField]
        private LND_PetInventorySlot[] _slots;
        private PetManager _manager;
        private bool _isOpen;
        /// <summary>
        /// Open needs the bag to be active and its backlight to be accessible. isBagEnabled checks
        /// only that the bag is active.
        /// </summary>
        private bool isBagAccessible
        {
            get { return _bag.activeSelf && _bagBacklight.isAccessible; }
        }
        private bool isBagEnabled
        {
            get { return _bag.activeSelf; }
        }
        public LND_PetInventoryAudio audios
        {
            get { return _audios; }
        }
        public LND_PetInventorySlot[] slots
        {
            get { return _slots; }
        }


        protected override void OnDestroyInternal()
        {
            base.OnDestroyInternal();
            Unsubscribe();
        }

        public override void Init(InputZoneManager zoneManager)
        {
            base.Init(zoneManager);
            _manager = PetManager.I;
            _eclipse.Init();
            UpdateBagState();
            UpdateBadgeState();
            InitSlots();
            Subscribe();
        }

        private void UpdateBagState()
        {
            if(_manager.hasUnlockedPets)
            {
                EnableBag();
                return;
            }
            DisableBag();
        }

        private void EnableBag()
        {
            // EnableBag and DisableBag change the zone membership, the backlight lock and the bag
            // object together, so navigation cannot reach a hidden bag.
            _zoneManager.AddBacklight(ZoneName.World, _bagBacklight);
            _bagBacklight.Unlock();
            _bag.SetActive(true);
        }

        private void DisableBag()
        {
            _zoneManager.RemoveBacklight(ZoneName.World, _bagBacklight);
            _bagBacklight.Lock();
            _bag.SetActive(false);
        }

        private void ShowBag()
        {
            // A bag that is already active is left alone, so only a bag that was hidden gets
            // animated in.
            if(isBagEnabled)
            {
                return;
            }
            EnableBag();
            // Snapping the bag closed first makes OpenBag play from the closed pose.
            SetAnimatorState(AnimatorState.CloseBagInstant);
            SetAnimatorState(AnimatorState.OpenBag);
            _audios.close.Play();
        }

        private void UpdateBadgeState()
        {
            if(_manager.hasNewPet)
            {
                _bagBadge.Enable();
                return;
            }
            _bagBadge.Disable();
        }

        private void EnableBadge()
        {
            _bagBadge.Enable();
        }

        private void DisableBadge()
        {
            _bagBadge.Disable();
            // The manager's new-pet flag is cleared along with the badge, so UpdateBadgeState on a
            // later Init keeps the badge off.
            _manager.hasNewPet = false;
        }

        private void PushNotification()
        {
            var data = new Localization.LocalizableAdvanced.Data() { formatKey = kPetDiscoveredNotificationKey };
            var notification = new SimpleNotification(SimpleNotification.Type.Mark, data, 2f);
            NotificationManager.I.Push(notification);
        }

        private void InitSlots()
        {
            for(int i = 0, length = _slots.Length; i < length; i++)
            {
                LND_PetInventorySlot slot = _slots[i];
                Pet  pet;
                // A slot whose pet name the manager cannot find stays uninitialised, with no click
                // listener and no event subscriptions.
                if(_manager.TryGet(slot.petName, out pet))
                {
                    slot.Init(_manager, this, pet);
                }
            }
        }

        public override bool Open()
        {
            // Returns false with no side effects if the panel is already open or the bag is out of
            // reach, for example while it is hidden because no pet is unlocked.
            if(_isOpen || false == isBagAccessible)
            {
                return false;
            }
            _isOpen = true;
            // Dims the screen to 0.5 over 0.3, and Close fades it back to 0 over the same time.
            _eclipse.To(0.5f).During(0.3f).Fade();
            _audios.open.Play();
            // Opening the panel counts as seeing the new pet, so the badge and the manager flag
            // are both cleared.
            DisableBadge();
            SetAnimatorState(AnimatorState.OpenBody);
            // The bag animates closed while the body opens. Close reverses this unless its caller
            // passes openBag as false.
            SetAnimatorState(AnimatorState.CloseBag);
            onStateChanged.InvokeSafe(true);
            return true;
        }

        public override bool Close(bool openBag = true)
        {
            if(false == _isOpen)
            {
                return false;
            }
            _isOpen = false;
            _eclipse.To(0f).During(0.3f).Fade();
            _audios.close.Play();
            SetAnimatorState(AnimatorState.CloseBody);
            if(openBag) {SetAnimatorState(AnimatorState.OpenBag);}
            onStateChanged.InvokeSafe(false);
            return true;
        }

        private void OnPetUnlocked(Pet pet)
        {
            EnableBadge();
            ShowBag();
            PushNotification();
        }

        private void OnItemInventoryStateChanged(bool open)
        {
            // While the item inventory is open the bag is closed, and it reopens when that
            // inventory closes. A hidden bag is not animated.
            if(isBagEnabled)
            {
                SetAnimatorState(open ? AnimatorState.CloseBag : AnimatorState.OpenBag);
            }
        }

        private void OnRaceIsStarting()
        {
            if(isBagEnabled)
            {
                SetAnimatorState(AnimatorState.CloseBag);
            }
        }

        private void OnBagBacklightLock()
        {
            // The badge follows the bag backlight: hidden while it is locked and shown on unlock.
            // These calls use Hide and Show, separate from the Enable and Disable calls that
            // follow the new-pet flag.
            _bagBadge.Hide();
        }

        private void OnBagBacklightUnlock()
        {
            _bagBadge.Show();
        }

        private void Subscribe()
        {
            PetManager.onPetUnlocked += OnPetUnlocked;
            ItemInventory<LND_ItemInventory>.onStateChanged += OnItemInventoryStateChanged;
            LND_RaceStarter.onRaceIsStarting += OnRaceIsStarting;
            _bagBacklight.onLock             += OnBagBacklightLock;
            _bagBacklight.onUnlock           += OnBagBacklightUnlock;
        }

        private void Unsubscribe()
        {
            PetManager.onPetUnlocked -= OnPetUnlocked;
            ItemInventory<LND_ItemInventory>.onStateChanged -= OnItemInventoryStateChanged;
            LND_RaceStarter.onRaceIsStarting -= OnRaceIsStarting;

            // The null check covers a backlight that is missing or already destroyed at teardown.
            // The static events above are unsubscribed either way.
            if(null != _bagBacklight)
            {
                _bagBacklight.onLock             -= OnBagBacklightLock;
                _bagBacklight.onUnlock           -= OnBagBacklightUnlock;
            }
        }
    }
}
