/*
 * Serializable wrapper for STL_SceneState; the implicit conversion lets code assign a plain state,
 * as in sceneState = STL_SceneState.Boss.
 */
using UnityEngine;

namespace DALRITRO.Landings {

    [System.Serializable]
    public class STL_SceneStateStableEnum : StableEnum<STL_SceneState> {

        public static implicit operator STL_SceneStateStableEnum(STL_SceneState value) {
            return new STL_SceneStateStableEnum() { _value = value };
        }

    }

}
