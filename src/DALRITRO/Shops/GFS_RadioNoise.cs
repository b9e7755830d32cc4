/*
 * Runs the noise radio as a plain on/off switch. The on/off flag lives in the session save and is
 * flipped at once on every toggle, so this variant needs no SaveState of its own.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Shops
{
    public class GFS_RadioNoise : GFS_RadioBase
    {
        private SlotBiomeData.SessionBiomeData.GF.Shop _save = null;

        public override void Init()
        {
            _save = SaveManager.I.activeSlot.sessionBiomeData.gf.shop;
            // The saved flag decides whether the noise is already playing when the scene opens.
            if (_save.radioState)
            {
                _radioSource.Play();
            }
        }

        public override void ToggleState()
        {
            _toggleSource.Play();

            if (_save.radioState)
            {
                _save.radioState = false;
                _radioSource.Stop();
            }
            else
            {
                _save.radioState = true;
                _radioSource.Play();
            }
        }
    }
}
