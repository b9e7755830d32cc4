/*
 * Adds banjo input to the shop's main zone: after the base zone handles its input, pressing button
 * 28 or 3 plays a chord.
 */
using UnityEngine;

namespace DALRITRO.Shops
{
    public class STS_MainZone : ShopMainZone
    {
        [SerializeField]
        private STS_Banjo _banjo = null;

        protected override void UpdateInputInternal()
        {
            base.UpdateInputInternal();

            if (inputPlayer.GetButtonDown(28) ||
                inputPlayer.GetButtonDown(3))
            {
                Input_PlayChord();
            }
        }

        private void Input_PlayChord()
        {
            _banjo.PlayChord();
        }
    }
}
