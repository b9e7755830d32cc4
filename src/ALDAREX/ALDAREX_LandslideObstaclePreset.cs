/*
 * Tuning asset for the landslide obstacle, holding the slice prefab and pool size, the length,
 * spawn timing, fall pacing and camera settings, all exposed read-only.
 */
using UnityEngine;

namespace ALDAREX {
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Boss/Final/LandslidePreset", fileName = "LandslidePreset")]
    public class ALDAREX_LandslideObstaclePreset : ScriptableObject {
        #region Serialized
        [SerializeField]
        private ALDAREX_LandslideSlice _slicePrefab;
        /// <summary>
        /// Also the ring buffer capacity, so it bounds how many slices are on screen at once.
        /// </summary>
        [SerializeField]
        private int _slicePoolSize = 64;
        [SerializeField]
        private float _length = 16F;
        /// <summary>
        /// The obstacle subtracts this from each slice's wait threshold, so a negative value delays
        /// spawning.
        /// </summary>
        [SerializeField]
        private float _spawnMomentOffset = -3F;
        /// <summary>
        /// Starting time budget for the fall, which sets how many slices drop in the first frame.
        /// </summary>
        [SerializeField]
        private float _fallDelay = 0.32F;
        [SerializeField]
        private float _fallStep = 0.04F;
        [SerializeField]
        private FloatRange _fallStepRange = new FloatRange(0.03F, 0.04F);
        [SerializeField]
        private AnimationCurve _fallStepCurve;

        [Header("Camera")]
        [SerializeField]
        private float _cameraOffset = -1F;
        [SerializeField]
        private float _cameraInfluence = 1F;
        [SerializeField]
        private float _cameraInDuration = 1F;
        [SerializeField]
        private float _cameraOutDuration = 1F;
        /// <summary>
        /// Evaluated at fall progress by the obstacle and passed to each slice's Fall.
        /// </summary>
        [SerializeField]
        private AnimationCurve _fallSpeedCurve;
        #endregion

        public ALDAREX_LandslideSlice slicePrefab => _slicePrefab;
        public int slicePoolSize => _slicePoolSize;
        public float length => _length;
        public float spawnMomentOffset => _spawnMomentOffset;
        public float fallDelay => _fallDelay;
        public float fallStep => _fallStep;
        /// <summary>
        /// Maps the curve value at progress t into _fallStepRange. With the default 0.03 to 0.04
        /// range, a curve value of 0.5 gives 0.035 seconds between slices.
        /// </summary>
        public float GetFallStep(float t) {
            var curveValue = _fallStepCurve.Evaluate(t);
            return _fallStepRange.LerpClamp(curveValue);
        }
        public AnimationCurve fallStepCurve => _fallStepCurve;
        public AnimationCurve fallSpeedCurve => _fallSpeedCurve;
        public float cameraOffset => _cameraOffset;
        public float cameraInfluence => _cameraInfluence;
        public float cameraInDuration => _cameraInDuration;
        public float cameraOutDuration => _cameraOutDuration;
    }
}
