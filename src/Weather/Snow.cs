/*
 * Controls snow fall speed by setting the simulation speed of each main particle system. Init
 * loads the preset value, and each Begin applies the current value.
 */
using SC.Math;
using UnityEngine;

namespace Weather
{
    public class Snow : BaseRainDependentFlakyWeather
    {
        #region Variables

        [SerializeField]
        private SnowWeatherPreset _preset;


        private float _fallSpeed;

        #endregion

        #region Exposed

        /// <summary>
        /// Writing this does not touch running particles; the new value takes effect at the next
        /// Begin or Init.
        /// </summary>
        public float fallSpeed
        {
            get => _fallSpeed;
            set => _fallSpeed = value;
        }

        #endregion


        #region Actions

        protected Snow()
        {
            _type = WeatherType.Snow;
        }


        #region BaseWeather

        public override void Init(WeatherController owner, WeatherController.Exposed exposed)
        {
            base.Init(owner, exposed);

            ResetFallSpeed();
        }

        protected override void BeginInternal()
        {
            // The speed is applied before the base begin, so the particles start at the right
            // rate; for example, a value of 2 runs them twice as fast.
            SetFallSpeed();

            base.BeginInternal();
        }

        #endregion


        #region Regular

        private void SetFallSpeed()
        {
            for (int i = 0, l = _particlesMain.Length; i < l; i++)
            {
                _particlesMain[i].simulationSpeed = _fallSpeed;
            }
        }

        private void ResetFallSpeed()
        {
            _fallSpeed = _preset.fallSpeed;

            SetFallSpeed();
        }

        #endregion

        #endregion
    }
}
