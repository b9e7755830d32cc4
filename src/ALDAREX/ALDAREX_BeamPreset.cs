/*
 * Asset holding the timing, easing and head angles for the three turns of the beam attack:
 * prepare, attack and the return to normal.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace ALDAREX
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Boss/Final/BeamPreset", fileName = "BeamPreset")]
    public class ALDAREX_BeamPreset : ScriptableObject
    {
        [Header("Prepare")]
        [SerializeField]
        private EaseCurve _prepareEase = new EaseCurve(EaseCurve.Ease.InOutQuad);

        [SerializeField]
        private float _prepareDuration = 0.8f;

        /// <summary>
        /// Seconds before the prepare turn starts; the prepare tween is created when the attack
        /// begins, so this delay runs alongside the attack animation.
        /// </summary>
        [SerializeField]
        private float _prepareDelay = 5f;

        [SerializeField]
        private float _prepareAngle = 32f;

        [Header("Attack")]
        [SerializeField]
        private EaseCurve _attackEase = EaseCurve.Default;

        [SerializeField]
        private float _attackDuration = 4f;

        [SerializeField]
        private float _attackAngle = -4f;

        [Header("Normal")]
        [SerializeField]
        private EaseCurve _normalEase = EaseCurve.Default;

        [SerializeField]
        private float _normalDuration = 4f;

        private static readonly Vector3 kVector3Forward = Vector3.forward;

        public EaseCurve prepareEase { get { return _prepareEase; } }

        public float prepareDuration { get { return _prepareDuration; } }

        public float prepareDelay { get { return _prepareDelay; } }

        /// <summary>
        /// Builds a rotation about the Z axis, the axis of a 2D scene, from the stored angle in
        /// degrees; with the default 32 the head turns 32 degrees, while the attack's -4 ends
        /// slightly the other way.
        /// </summary>
        public Quaternion prepareRotation { get { return Quaternion.AngleAxis(_prepareAngle, kVector3Forward); } }        

        public EaseCurve attackEase { get { return _attackEase; } }

        public float attackDuration { get { return _attackDuration; } }

        public Quaternion attackRotation { get { return Quaternion.AngleAxis(_attackAngle, kVector3Forward); } }        

        public EaseCurve normalEase { get { return _normalEase; } }

        public float normalDuration { get { return _normalDuration; } }
    }
}
