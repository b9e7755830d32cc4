/*
 * Moves the petal particle pin sideways each frame according to the camera's horizontal velocity,
 * so the petals drift with the camera's motion. It does nothing while the weather is off or when
 * no preset is assigned, since the preset is optional. The camera is cached in Init, which must
 * run first.
 */
using SC.Math;
using UnityEngine;

namespace Weather
{
    public class Sakura : BaseRainDependentFlakyWeather
    {
        #region Variables

        [SerializeField]
        [Optional]
        private SakuraWeatherPreset _preset;


        private WunderCamera _camera;

        #endregion

        #region Actions

        protected Sakura()
        {
            _type = WeatherType.Sakura;
        }


        #region BaseWeather

        public override void Init(WeatherController owner, WeatherController.Exposed exposed)
        {
            base.Init(owner, exposed);

            _camera = _owner.camera;
        }

        #endregion


        #region MonoBehaviour

        private void LateUpdate()
        {
            if (!_state)
            {
                return;
            }

            if (null == _preset)
            {
                return;
            }

            float preferredX = _camera.velocity.x;

            FloatRange cameraRefSpeedRange = _preset.cameraRefSpeedRange;
            FloatRange pinOffsetRange      = _preset.pinOffsetRange;

            Vector3 particlesPinOffset = _particlesPin.offset;
            // The camera speed is mapped from the preset speed range onto the pin offset range;
            // only x changes, so y and z keep the pin's current values.
            particlesPinOffset.x = MathExt.Lerp(preferredX,
                                                cameraRefSpeedRange,
                                                pinOffsetRange);

            _particlesPin.offset = particlesPinOffset;
        }

        #endregion

        #endregion
    }
}
