/*
 * Asset type for Puya mirage settings. It adds nothing to BaseMiragePreset.
 */
using UnityEngine;

namespace Mirage {

    [ CreateAssetMenu ( menuName = "ScriptableObjects/Race/Mirages/Puya" ) ]
    public class PuyaMiragePreset : BaseMiragePreset {}
}
