/*
 * Per-slice tuning for the landslide fall and glow fade, with durations that the slice divides by
 * the speed returned from GetSpeed.
 */
using UnityEngine;

namespace ALDAREX {
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Boss/Final/LandslideSlicePreset", fileName = "LandslideSlicePreset")]
    public class ALDAREX_LandslideSlicePreset : ScriptableObject {
        #region Serizalized
        [SerializeField]
        private FloatRange _speedRange = new FloatRange(0.25F, 1F);

        [Header("Fall")]
        [SerializeField]
        private EaseCurve _fallEase = EaseCurve.Default;
        [SerializeField]
        private float _fallDuration = 1F;
        [SerializeField]
        private float _fallDepth = -2F;

        [Header("Glow")]
        [SerializeField]
        private EaseCurve _glowEase = EaseCurve.Default;
        [SerializeField]
        private float _glowDuration = 2F;
        #endregion

        /// <summary>
        /// With the default range, t = 0.5 gives 0.625, so a 1 second fall takes 1.6 seconds.
        /// </summary>
        public float GetSpeed(float t) => _speedRange.LerpClamp(t);

        public EaseCurve fallEase => _fallEase;
        public float fallDuration => _fallDuration;
        public float fallDepth => _fallDepth;
        public EaseCurve glowEase => _glowEase;
        public float glowDuration => _glowDuration;
    }
}
