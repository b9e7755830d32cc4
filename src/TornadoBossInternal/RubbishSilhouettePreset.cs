/*
 * Holds the scale and alpha ranges that a silhouette sweeps through as its swirl phase changes.
 */
using UnityEngine;

namespace TornadoBossInternal
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Boss/Tornado/RubbishSilhouettePreset", fileName = "RubbishSilhouettePreset")]
    public class RubbishSilhouettePreset : ScriptableObject
    {
        public FloatRange scaleRange = new FloatRange(0.75f, 1f);
        public FloatRange alphaRange = new FloatRange(0.75f, 1f);
    }
}
