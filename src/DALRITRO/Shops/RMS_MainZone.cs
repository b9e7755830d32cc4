/*
 * Extends the shop's main input zone with TV and gum controls. Init must run before input is read,
 * because it captures the coop manager and the secondary input player. Each update, button 28 or 3
 * from the main player toggles the TV, and button 52 from the secondary player triggers the gum.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Shops
{
    public class RMS_MainZone : ShopMainZone
    {
        [SerializeField]
        private RMS_TVManager _tv = null;
        [SerializeField]
        private RMS_GumManager _gumManager = null;

        private CoopManager _coopManager = null;
        private InputPlayer _secondaryInputPlayer = null;

        public override void Init(InputZoneManager owner)
        {
            base.Init(owner);

            CaptureCoopManager();
            CaptureSecondaryInputPlayer();
            InitGumManager();
        }

        private void CaptureCoopManager() => _coopManager = CoopManager.I;

        /// <summary>
        /// Without this captured player, UpdateInputInternal cannot read the secondary player's
        /// button.
        /// </summary>
        private void CaptureSecondaryInputPlayer() => _secondaryInputPlayer = InputManager.I.secondaryPlayer;

        private void InitGumManager() => _gumManager.Init();

        protected override void UpdateInputInternal()
        {
            base.UpdateInputInternal();

            if (inputPlayer.GetButtonDown(28) ||
                inputPlayer.GetButtonDown(3))
            {
                Input_ToggleTV();
            }

            if (_secondaryInputPlayer.GetButtonDown(52))
            {
                Input_Gum();
            }
        }

        private void Input_ToggleTV()
        {
            _tv.ToggleState();
        }

        private void Input_Gum()
        {
            // The gum responds only in coop mode, and in any other mode the secondary press is
            // ignored.
            if (_coopManager.mode == CoopMode.Coop)
            {
                _gumManager.OnTrigger();
            }
        }
    }
}
