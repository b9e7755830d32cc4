/*
 * Chooses where the bro appears from the landing scene state saved in the active slot: the
 * cut-scene point during Arrival, and the usual point for Usual or any other value, using local
 * positions.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
public class FBL_BroLocationHelper : LND_BroLocationHelper
{
    [SerializeField]
    private Transform _usualAppearPoint;

    [SerializeField]
    private Transform _cutSceneAppearPoint;



    public override Vector3 appearPoint =>
        SaveManager.I
        .activeSlot.persistentBiomeData.fb.landing
        .sceneState.value switch {
            FBL_SceneState.Arrival  => _cutSceneAppearPoint.localPosition,
            FBL_SceneState.Usual    => _usualAppearPoint.localPosition,
            _                       => _usualAppearPoint.localPosition
        };
}
}
