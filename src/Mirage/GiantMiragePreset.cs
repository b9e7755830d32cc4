/*
 * Asset for giant mirage settings; it adds the shake force range that GiantMirage picks from,
 * using its edge-fading factor on each step.
 */
using UnityEngine;

namespace Mirage
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Mirages/Giant")]
    public class GiantMiragePreset : BaseMiragePreset
    {
        #region PROPERTIES

        public FloatRange shakeForce => _shakeForce;

        #endregion




        #region FIELDS

        [SerializeField] private FloatRange _shakeForce = new FloatRange(0.01f, 0.05f);

        #endregion
    }
}
