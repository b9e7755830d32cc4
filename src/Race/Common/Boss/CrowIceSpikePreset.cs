/*
 * Tuning asset for ice spikes. The offset, angle and disappearance delay properties draw a new
 * random value from their ranges on every read, while the other properties return fixed values.
 */
using UnityEngine;

namespace Race.Common.Boss
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Boss/CrowIceSpikePreset")]
    public class CrowIceSpikePreset : ScriptableObject
    {
        /// <summary>
        /// Negative, so the hidden position lies below the sampled surface point.
        /// </summary>
        [SerializeField]
        private float _heightBelowSurface = -0.2f;

        /// <summary>
        /// x jitters by up to 0.05 either way, and y ranges from -0.05 to 0, so spikes never sit
        /// above the sampled point.
        /// </summary>
        [SerializeField]
        private Vector2Range _offsetRange
            = new Vector2Range(new Vector2(-0.05f, -0.05f), new Vector2(0.05f, 0f));

        [SerializeField]
        private FloatRange _angleRange = new FloatRange(-5f, 5f);


        [SerializeField]
        private float _appearanceDuration = 0.1f;
        [SerializeField]
        private EaseCurve _appearanceEase = new EaseCurve(EaseCurve.Ease.OutBack);


        [SerializeField]
        private float _disappearanceDuration = 0.1f;
        [SerializeField]
        private FloatRange _disappearanceDelayRange = new FloatRange(0f, 0.2f);
        [SerializeField]
        private EaseCurve _disappearanceEase = new EaseCurve(EaseCurve.Ease.OutQuad);


        public float heightBelowSurface { get { return _heightBelowSurface; } }

        /// <summary>
        /// Each read returns a new random value; callers that need the same value twice must store
        /// it.
        /// </summary>
        public Vector2 offset { get { return _offsetRange.Random(); } }
        public float angle { get { return _angleRange.Random(); } }

        public float appearanceDuration { get { return _appearanceDuration; } }
        public EaseCurve appearanceEase { get { return _appearanceEase; } }

        public float disappearanceDuration { get { return _disappearanceDuration; } }
        public float disappearanceDelay { get { return _disappearanceDelayRange.Random(); } }
        public EaseCurve disappearanceEase { get { return _disappearanceEase; } }
    }
}
