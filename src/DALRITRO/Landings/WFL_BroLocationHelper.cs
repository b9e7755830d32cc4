/*
 * Picks where the bro appears from the active slot's landing scene state. The four cutscene states
 * Arrival, OwlMeet, OwlUnlock and CrowBack use the cutscene point, and every other state uses the
 * usual point.
 */
using DALRITRO.Utilities;
using static DALRITRO.Utilities.UnityAutoSingleton;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class WFL_BroLocationHelper : LND_BroLocationHelper
    {
        [SerializeField]
        Transform _usualAppearPoint;

        [SerializeField]
        Transform _cutSceneAppearPoint;

        public override Vector3 appearPoint
        {
            get
            {
                // The state is read from the save on every get, so a change to it is picked up on
                // the next access.
                var currentState = UnityAutoSingleton<SaveManager, ImmortalAspect>.I.activeSlot.persistentBiomeData.wf.landing.sceneState.value;
                switch (currentState)
                {
                    // 컷신일 때만 해당 로직 적용
                    case WFL_SceneState.Arrival:
                    case WFL_SceneState.OwlMeet:
                    case WFL_SceneState.OwlUnlock:
                    case WFL_SceneState.CrowBack:
                        // Returns localPosition, so the result is relative to that point's own
                        // parent, not a world position.
                        return _cutSceneAppearPoint.localPosition;
                    default:
                        return _usualAppearPoint.localPosition;
                }
            }
        }
    }
}
