/*
 * Asset type for mountain mirage settings, creatable from the asset menu. All its fields come from
 * BaseThemedMiragePreset.
 */
using UnityEngine;

using Weather;

namespace Mirage {

    [ CreateAssetMenu ( menuName = "ScriptableObjects/Race/Mirages/Mountain" ) ]
    public class MountainMiragePreset : BaseThemedMiragePreset {}
}
