/*
 * Picks the appear point for this landing by reading the saved scene state on each access. Arrival
 * and Girlfriend use the cut-scene point and every other state uses the usual one, both returned
 * as local positions.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class SWL_BroLocationHelper : LND_BroLocationHelper
    {
        [SerializeField] private Transform _usualAppearPoint;
        [SerializeField] private Transform _cutSceneAppearPoint;


        public override Vector3 appearPoint
        {
            get
            {
                switch (UnityAutoSingleton<SaveManager>.I.activeSlot.persistentBiomeData.sw.landing.sceneState.value)
                {
                    case SWL_SceneState.Arrival:
                    case SWL_SceneState.Girlfriend:
                        return _cutSceneAppearPoint.localPosition;
                    default:
                        return _usualAppearPoint.localPosition;
                }
            }
        }
    }
}
