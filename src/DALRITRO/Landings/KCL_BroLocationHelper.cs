/*
 * Picks where a character appears from the saved landing scene state: the cutscene point in the
 * Cutscene state, the usual point in every other state.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class KCL_BroLocationHelper : LND_BroLocationHelper
    {
        [SerializeField]
        private Transform _usualAppearPoint;

        [SerializeField]
        private Transform _cutSceneAppearPoint;

        public override Vector3 appearPoint
        {
            get
            {
                var sceneState = SaveManager.I.activeSlot.persistentBiomeData.kc.landing.sceneState.value;

                switch (sceneState)
                {
                    case KCL_SceneState.Cutscene:
                        return _cutSceneAppearPoint.localPosition;

                    case KCL_SceneState.CarRide:
                    case KCL_SceneState.Work:
                    case KCL_SceneState.CutsceneEpilogue:
                        return _usualAppearPoint.localPosition;
                }

                // States with no case, such as Arrival, Usual, BeforeBoss and Boss, fall through
                // to here and also get the usual point; both branches return local, not world,
                // positions.
                return _usualAppearPoint.localPosition;
            }
        }
    }
}
