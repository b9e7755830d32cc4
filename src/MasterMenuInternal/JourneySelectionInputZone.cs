/*
 * Implements the journey-selection zone, which has one portrait backlight per save-slot index.
 * Each time the zone opens itself it highlights the portrait whose index matches the active slot's
 * ID. The methods marked with SC_DEMO wire a full-game backlight beneath the portraits; calls to
 * them are compiled out unless that symbol is defined.
 */
using Rewired;
using DALRITRO;
using System.Diagnostics;
using UnityEngine;

namespace MasterMenuInternal
{
    public class JourneySelectionInputZone : MasterMenuBaseInputZone
    {
        [SerializeField]
        private BaseBacklight[] _portraitBacklights = new BaseBacklight[0];

        [SerializeField]
        private BaseBacklight _fullGameBacklight;

        public override void Init(InputZoneManager owner)
        {
            base.Init(owner);

            AddPortraitBacklights();
        }

        public override void OpenSelf()
        {
            base.OpenSelf();

            // Runs after base.OpenSelf, so the slot-based choice replaces whatever default the
            // base selected.
            CaptureDefaultBacklight();
        }

        private void AddPortraitBacklights()
        {
            foreach (var item in _portraitBacklights)
            {
                AddBacklight(item);
            }
        }

        protected override void CaptureDefaultBacklight()
        {
            SaveSlot slot = SaveManager.I.activeSlot;
            // With no active slot the ID stays 0, so the first portrait is chosen.
            int slotID = 0;

            if (slot != null)
            {
                slotID = slot.slotID;
            }
            // An out-of-range ID leaves currentBacklight unchanged; with 3 portraits, slot 5 keeps
            // the previous highlight.
            if (slotID >= 0 && slotID < _portraitBacklights.Length)
            {
                currentBacklight = _portraitBacklights[slotID];
            }
        }

        [Conditional("SC_DEMO")]
        private void AddFullGameBacklight()
        {
            AddBacklight(_fullGameBacklight);
        }

        [Conditional("SC_DEMO")]
        private void UpdateRoutesFromFullGameBacklight()
        {
            // Up from the full-game button returns to the currently highlighted portrait.
            _fullGameBacklight.route.up = currentBacklight;
        }

        [Conditional("SC_DEMO")]
        public void AddRoutesToFullGameBacklight()
        {
            for (int i = 0, count = _portraitBacklights.Length; i < count; i++)
            {
                _portraitBacklights[i].route.down = _fullGameBacklight;
            }
        }

        [Conditional("SC_DEMO")]
        public void RemoveRoutesToFullGameBacklight()
        {
            for (int i = 0, count = _portraitBacklights.Length; i < count; i++)
            {
                // Setting the route to null removes the down route from every portrait.
                _portraitBacklights[i].route.down = null;
            }
        }
    }

}
