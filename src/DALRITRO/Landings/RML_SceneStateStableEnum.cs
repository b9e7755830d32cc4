/*
 * A serializable wrapper around RML_SceneState. Its implicit conversion lets code assign plain
 * enum values, as RML_Manager does with _sceneSave.sceneState.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine.UI;
using UnityEngine;

namespace DALRITRO.Landings {
    [Serializable]
    public class RML_SceneStateStableEnum : StableEnum<RML_SceneState> {
        public static implicit operator RML_SceneStateStableEnum(RML_SceneState value) {
            return new RML_SceneStateStableEnum {
                _value = value
            };
        }
    }
}
