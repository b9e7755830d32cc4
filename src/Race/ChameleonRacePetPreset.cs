/*
 * Tuning asset for the chameleon pet. Inspector values hold catch radius, sector, tongue and pull
 * speeds, pull curve and stick delay, plus the flyout velocity and torque. CopySerialized, an
 * override of the base preset, copies them into public NonSerialized fields. ChameleonRacePet
 * reads only those runtime fields, which the pet's serialized _preset reference exposes. The pull
 * curve goes through Clone rather than direct assignment.
 */
using System;

using UnityEngine;
using DALRITRO.Utilities;

namespace Race
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Pets/Presets/Chameleon", fileName = "ChameleonPreset")]
    public class ChameleonRacePetPreset : BaseRacePetPreset
    {
        // Inspector

        [Header("Catching")]

        [SerializeField]
        private float _catchRadius = 1.25f;

        /// <summary>
        /// Allowed catch directions in degrees from the world +X axis, around the tongue.
        /// </summary>
        [SerializeField]
        private FloatRange _catchSector = new FloatRange(-60f, 60f);

        /// <summary>
        /// World units per second for both extending and retracting the tongue.
        /// </summary>
        [SerializeField]
        private float _catchTongueSpeed = 10f;

        /// <summary>
        /// World units per second used to derive the pull duration.
        /// </summary>
        [SerializeField]
        private float _catchPullSpeed = 1f;

        /// <summary>
        /// Maps pull time progress (0 to 1) to how far the catchable has moved toward the vehicle.
        /// </summary>
        [SerializeField]
        private AnimationCurve _catchPullCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        /// <summary>
        /// Seconds the tongue stays extended on the catchable before the pull begins.
        /// </summary>
        [SerializeField]
        private float _catchStickDelay = 0.25f;

        [Header("Flyout")]

        [SerializeField]
        private Vector2 _flyoutVelocity = new Vector2(1f, 2f);

        [SerializeField]
        private float _flyoutTorque = -1f;

        // Variables

        [NonSerialized]
        public float catchRadius;

        [NonSerialized]
        public FloatRange catchSector;

        [NonSerialized]
        public float catchTongueSpeed;

        [NonSerialized]
        public float catchPullSpeed;

        [NonSerialized]
        public AnimationCurve catchPullCurve;

        [NonSerialized]
        public float catchStickDelay;

        [NonSerialized]
        public Vector2 flyoutVelocity;

        [NonSerialized]
        public float flyoutTorque;

        // BaseRacePetPreset Functions

        protected override void CopySerialized()
        {
            base.CopySerialized();

            this.catchRadius = _catchRadius;
            this.catchSector = _catchSector;
            this.catchTongueSpeed = _catchTongueSpeed;
            this.catchPullSpeed = _catchPullSpeed;
            this.catchPullCurve = _catchPullCurve.Clone();
            this.catchStickDelay = _catchStickDelay;

            this.flyoutVelocity = _flyoutVelocity;
            this.flyoutTorque = _flyoutTorque;
        }
    }
}
