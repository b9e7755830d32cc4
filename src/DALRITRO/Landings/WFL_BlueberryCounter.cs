/*
 * Extends the side-quest counter so that fading it in or out also records, in the active save
 * slot's landing data, whether the blueberry counter is shown. Each flag write runs after the base
 * fade call.
 */
using DALRITRO.Utilities;
using static DALRITRO.Utilities.UnityAutoSingleton;

namespace DALRITRO.Landings
{
    public class WFL_BlueberryCounter : LND_SideQuestCounter
    {
        public override void FadeIn()
        {
            base.FadeIn();
            UnityAutoSingleton<SaveManager, ImmortalAspect>.I.activeSlot.persistentBiomeData.wf.landing.hasBlueberryCounter = true;
        }

        public override void FadeOut()
        {
            base.FadeOut();
            UnityAutoSingleton<SaveManager, ImmortalAspect>.I.activeSlot.persistentBiomeData.wf.landing.hasBlueberryCounter = false;
        }
    }
}
