/*
 * Asset for heart mirage settings; it adds nothing to its themed base.
 */
using UnityEngine;

namespace Mirage
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Mirages/Heart")]
    public class HeartMiragePreset : BaseThemedMiragePreset
    {
        //template class
    }
}
