/*
 * Chooses where the bro appears in the landing from the saved scene state: cutscene states use one
 * point and all other states use the usual one.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings {
    public class RML_BroLocationHelper : LND_BroLocationHelper {

        [SerializeField] private Transform _usualAppearPoint = default;
        [SerializeField] private Transform _cutSceneAppearPoint = default;

        public override Vector3 appearPoint {
            get {
                // Arrival, GoatMeet and GoatUnlock share the cutscene point. Boss and any other
                // state, such as BeforeBoss or Usual, fall to the usual point. Both return
                // localPosition, not world position.
                switch (SaveManager.I.activeSlot.persistentBiomeData.rm.landing.sceneState.value) {
                    case RML_SceneState.Arrival:
                    case RML_SceneState.GoatMeet:
                    case RML_SceneState.GoatUnlock:
                        return _cutSceneAppearPoint.localPosition;
                        
                    case RML_SceneState.Boss:
                    default:
                        return _usualAppearPoint.localPosition;
                }
            }
        }
    }
}
