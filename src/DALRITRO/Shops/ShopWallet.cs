/*
 * Extends ShroomCounter with a serialized buy sound and a parameterless button entry point.
 */
using UnityEngine;

namespace DALRITRO.Shops
{
    public class ShopWallet : ShroomCounter
    {
        [SerializeField]
        private BaseGameUIAudioClipPreset _buySound = null;

        public void ButtonAddMoney()
        {
        }
    }
}
