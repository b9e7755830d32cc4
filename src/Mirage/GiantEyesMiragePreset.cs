/*
 * Asset for giant-eyes mirage settings; it adds nothing to its themed base.
 */
using UnityEngine;

namespace Mirage
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Mirages/GiantEyes")]
    public class GiantEyesMiragePreset : BaseThemedMiragePreset
    {
        //template class
    }
}
