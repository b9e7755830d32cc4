/*
 * Handles controller input while the pet inventory panel is open. Init maps each slot's pet name
 * to that slot's backlight. Opening the zone then highlights the selected pet's slot, or the
 * default backlight when none is selected, and enables the close tip. On each UpdateInput call the
 * current backlight gets the input first. Otherwise the zone moves along that backlight's route in
 * one direction, or closes the inventory on back or either of the two action ids.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_PetInventoryZone : InputZone
    {
        private const int kPetOpenActionId = 27;
        private const int kCancelActionId  = 3;


        public override ZoneName zoneName
        {
            get { return ZoneName.PetInventory; }
        }


        private PetManager _manager;
        private LND_PetInventory _inventory;
        private Dictionary<PetName, BaseBacklight> _slots;
        [SerializeField]
        private BaseBacklight _closeBacklight;


        public override void Init(InputZoneManager owner)
        {
            base.Init(owner);
            _manager = PetManager.I;
            _inventory = LND_PetInventory.I;
            AddSlots();
        }

        private void AddSlots()
        {
            LND_PetInventorySlot[] slots = _inventory.slots;
            int                    count = slots.Length;
            // Dictionary.Add throws on a repeated name, so every slot in the inventory must carry
            // a different pet name.
            _slots = new Dictionary<PetName, BaseBacklight>(capacity: count, comparer: Comparers.PetNameComparer);
            for(int i = 0; i < count; i++)
            {
                LND_PetInventorySlot slot = slots[i];
                _slots.Add(slot.petName, slot.backlight);
            }
        }

        public override void OnOpen()
        {
            Pet pet = _manager.selectedPet;
            if(pet)
            {
                // The indexer throws if the selected pet has no slot in this inventory.
                BaseBacklight backlight = _slots[pet.petName];
                ShowBacklight(backlight);
            }
            else
            {
                ShowDefaultBacklight();
            }
            _closeBacklight.EnableTip();
        }

        public override void OnClose()
        {
            HideBacklight();
            _closeBacklight.DisableTip();
        }

        public override void UpdateInput()
        {
            // When the current backlight consumes this frame's input, no navigation or closing
            // happens.
            if(CheckCurrentBacklightInput())
            {
                return;
            }
            // Only one action is handled per frame, checked in the order up, down, left, right,
            // then close.
            if(inputPlayer.upRepeat)
            {
                Input_Up();
            }
            else if(inputPlayer.downRepeat)
            {
                Input_Down();
            }
            else if(inputPlayer.leftRepeat)
            {
                Input_Left();
            }
            else if(inputPlayer.rightRepeat)
            {
                Input_Right();
            }
            else if(inputPlayer.back
                || inputPlayer.GetButtonDown(kPetOpenActionId)
                || inputPlayer.GetButtonDown(kCancelActionId))
            {
                Input_Close();
            }
        }


        private void Input_Left()
        {
            // A route entry with no link is null and is passed as it is to
            // ShowCurrentBacklightOrGivenWithSound.
            ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.left);
        }

        private void Input_Right()
        {
            ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.right);
        }

        private void Input_Up()
        {
            ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.up);
        }

        private void Input_Down()
        {
            ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.down);
        }

        private void Input_Close()
        {
            // Closing goes through the inventory, so onStateChanged fires and the default openBag
            // argument plays the bag's open animation.
            _inventory.Close();
        }
    }
}
