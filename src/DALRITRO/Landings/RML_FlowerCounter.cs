/*
 * A flower side-quest counter that records its visibility in the active save slot when it fades in
 * or out. RML_Manager reads that flag on load and shows the counter again.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings {
    public class RML_FlowerCounter : LND_SideQuestCounter {

        public override void FadeIn() {
            base.FadeIn();
            SaveManager.I.activeSlot.persistentBiomeData.rm.landing.hasFlowerCounter = true;
        }

        public override void FadeOut() {
            base.FadeOut();
            SaveManager.I.activeSlot.persistentBiomeData.rm.landing.hasFlowerCounter = false;
        }
    }
}
