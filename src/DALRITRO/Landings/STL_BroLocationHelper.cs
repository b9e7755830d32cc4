/*
 * Picks where _bro appears from the persistent landing phase: the cut-scene point during Arrival
 * and FoxUnlock, and the usual point in every other phase, both as local positions.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class STL_BroLocationHelper : LND_BroLocationHelper
    {
        public override Vector3 appearPoint
        {
            get
            {
                STL_SceneState sceneState = SM.I.activeSlot.persistentBiomeData.st.landing.sceneState;
                switch(sceneState)
                {
                    case STL_SceneState.Arrival:
                    case STL_SceneState.FoxUnlock:
                    {
                        return _cutSceneAppearPoint.localPosition;
                    }
                }
                return _usualAppearPoint.localPosition;
            }
        }

        [SerializeField] Transform _usualAppearPoint = default;
        [SerializeField] Transform _cutSceneAppearPoint = default;
    }
}
