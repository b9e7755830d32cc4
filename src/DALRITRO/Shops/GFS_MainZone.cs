/*
 * Adds radio control to the shop's main input zone: after the base zone handles its input,
 * pressing button 28 or 3 toggles the radio's current variant.
 */
using UnityEngine;

namespace DALRITRO.Shops
{
    public class GFS_MainZone : ShopMainZone
    {
        [SerializeField]
        private GFS_RadioManager _radio = null;

        protected override void UpdateInputInternal()
        {
            base.UpdateInputInternal();

            if (inputPlayer.GetButtonDown(28) ||
                inputPlayer.GetButtonDown(3))
            {
                Input_ToggleRadio();
            }
        }

        private void Input_ToggleRadio()
        {
            _radio.ToggleState();
        }
    }
}
