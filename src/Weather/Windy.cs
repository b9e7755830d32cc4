/*
 * Wind weather whose particles and sound follow the camera's motion. Init caches the camera, its
 * anchors and the particle modules, then picks a random direction. The direction's preset data
 * sets particle lifetime, emitter shape rotation and trail lifetime. While the weather is active,
 * each LateUpdate smooths the camera speed, tilts the effect toward the perpendicular of the
 * camera velocity, keeps the emitter at a camera anchor edge, scales particle velocity and
 * emission by speed, and sets the audio pitch. Begin and End fade the audio in and out.
 */
using DG.Tweening;
using UnityEngine;
using BitStrap;
using DALRITRO.Utilities;
using SC.Math;

namespace Weather
{
    public class Windy : BaseFlakyWeather
    {
        #region CONSTANTS

        private static readonly Vector3 kVector3Forward = Vector3.forward;
        private static readonly Vector3 kVector3Up      = Vector3.up;

        /// <summary>
        /// LookRotation(forward, up) is the identity rotation, the resting orientation before any
        /// camera motion.
        /// </summary>
        private static readonly Quaternion kDefaultQuaternion = Quaternion.LookRotation(Vector3.forward, Vector3.up);

        #endregion

        #region ENUMS

        public enum Direction
        {
            InYourFace,
            InYourButt,
        }

        #endregion

        #region FIELDS

        [SerializeField] private WindyWeatherPreset _preset;

        [Header("Movement")]
        [SerializeField, Range(0.0f, 1.0f)] private float _rotationSmooth = 0.95f;
        /// <summary>
        /// Same per-frame weighting for speed. Starting from 0 with a camera speed of 10, one frame
        /// gives 0.5.
        /// </summary>
        [SerializeField, Range(0.0f, 1.0f)] private float _speedSmooth    = 0.95f;

        [Header("Audio")]
        [SerializeField] private AudioSource _audio;

        [SerializeField] private float _audioFadeInDuration  = 0.5f;
        [SerializeField] private float _audioFadeOutDuration = 1.0f;

        /// <summary>
        /// UpdateAudio maps _speed from this range onto _pitchRange.
        /// </summary>
        [SerializeField] private FloatRange _speedRange = new FloatRange(1.0f, 2.0f);

        [SerializeField] private FloatRange _pitchRange = new FloatRange(1.0f, 1.25f);

        private Direction                       _direction;
        private WindyWeatherPreset.Data         _data;
        private WunderCamera                    _camera;
        private WunderCameraAnchors             _anchors;
        private ParticleSystem.MainModule       _mainModule;
        private ParticleSystem.ShapeModule      _shapeModule;
        private ParticleSystem.TrailModule      _trailModule;
        private ParticleSystem.EmissionModule   _emissionModule;
        private ParticleSystem.VelocityOverLifetimeModule   _velocityModule;
        private Transform                       _particlesRoot;
        
        private Tween _audioTween;
        /// <summary>
        /// The AudioSource volume captured at Init, used as the fade-in target.
        /// </summary>
        private float _audioVolume;
        private float _speed;
        private float _velocityMultiplier;
        
        private Quaternion _rotation = kDefaultQuaternion;
        /// <summary>
        /// External multiplier on the particle x velocity, 1 by default.
        /// </summary>
        private float _velocityFactor = 1;
        #endregion

       #region PROPERTIES

        public Direction direction
        {
            get
            {
                return _direction;
            }
            set
            {
                // Data is reapplied only when the direction actually changes.
                if (value != _direction)
                {
                    _direction = value;
                    UpdateDirectionData();
                }
            }
        }

        public float velocityFactor
        {
            get => _velocityFactor;
            set => _velocityFactor = value;
        }

        #endregion

        protected Windy() 
        { 
            _type = WeatherType.Windy;
        }

        public override void Init(WeatherController owner, WeatherController.Exposed exposed)
        {
            base.Init(owner, exposed);

            _camera        = _owner.camera;
            _anchors       = _camera.anchors;
            _particlesRoot = _particles.transform;

            InitAudio();
            // Modules must be cached before SetRandomDirection, because its UpdateDirectionData
            // writes through them.
            InitParticleModules();
            
            SetRandomDirection();
        }

        #region METHODS

        private void LateUpdate()
        {
            if (!_state)
            {
                // Nothing follows the camera while the weather is off.
                return;
            }

            var velocity = _camera.velocity;

            // Speed is updated first because rotation, particles and audio all read _speed.
            UpdateSpeed(velocity);
            UpdateRotation(velocity);
            UpdatePosition();
            UpdateParticles();
            UpdateAudio();
        }

        public override bool Begin()
        {
            bool result = base.Begin();

            if(result)
            {
                // Audio fades in only when the base Begin succeeded; End mirrors this for the
                // fade-out.
                StartAudio();
            }

            return result;
        }

        public override bool End()
        {
            bool result = base.End();
            
            if(result)
            {
                StopAudio();
            }

            return result;
        }

        private void InitAudio()
        {
            _audioVolume = _audio.volume;
        }

        private void InitParticleModules()
        {
            _mainModule = _particles.main;

            var life = _mainModule.startLifetime;
            // Forced to Constant so the constant lifetime set in UpdateDirectionData takes effect.
            life.mode = ParticleSystemCurveMode.Constant;
            _mainModule.startLifetime = life;

            _shapeModule = _particles.shape;
            
            _emissionModule = _particles.emission;

            var rateOverDist = _emissionModule.rateOverDistance;

            _emissionModule = _particles.emission;
            _emissionModule.rateOverDistance = rateOverDist;

            _trailModule = _particles.trails;

            var lifetime = _trailModule.lifetime;
            // TwoConstants makes the trail lifetime random between the constantMin and constantMax
            // set for each direction.
            lifetime.mode = ParticleSystemCurveMode.TwoConstants;
            _trailModule.lifetime = lifetime;

            _velocityModule = _particles.velocityOverLifetime;
            _velocityModule.enabled = true;
            // Local space makes xMultiplier act along the particle system's own rotated x axis.
            _velocityModule.space = ParticleSystemSimulationSpace.Local;
        }

         private void SetRandomDirection()
        {
            // The chance of InYourButt is the preset's oppositeDirectionProbability.
            bool isOppositeDirection = RandomUtility.GetLucky(_preset.oppositeDirectionProbability);
            
            // Set on the field, not the property, so the data is applied even when the pick equals
            // the initial InYourFace.
            _direction = isOppositeDirection ? Direction.InYourButt : Direction.InYourFace;
            
            UpdateDirectionData();
        }

        private void UpdateDirectionData()
        {
            switch(_direction)
            {
                // Any unexpected value falls back to the in-face data.
                default:
                case Direction.InYourFace:
                    _data = _preset.inFaceData;
                break;

                case Direction.InYourButt:
                    _data = _preset.inButtData;
                break;
            }

            var life = _mainModule.startLifetime;
            life.constant = _data.particleLifeDuration;
            _mainModule.startLifetime = life;

            _shapeModule.rotation = _data.shapeRotation;

            var trailLifetime = _trailModule.lifetime;
            trailLifetime.constantMin = _data.trailLifeDurationRange.min;
            trailLifetime.constantMax = _data.trailLifeDurationRange.max;
            _trailModule.lifetime = trailLifetime;
        }


        private void UpdatePosition()
        {
            var pos = _transform.position;

            // The emitter sits at the direction's camera anchor plus an edge offset, measured
            // relative to this weather's own x. For example, anchor x 12, own x 2 and offset 1
            // give a local x of 11.
            float x = _anchors[_data.anchor].x - pos.x + _data.cameraEdgeOffset;

            _particlesRoot.localPosition = new Vector3(x, 0, 0);
        }

        private void UpdateRotation(Vector2 velocity)
        {
            // Position of _speed within stopMoveSpeedRange, which weights how far the up vector
            // turns toward the velocity's perpendicular.
            float speedT = _data.stopMoveSpeedRange.InverseLerp(_speed);
            // Camera velocity turned 90 degrees counterclockwise. Moving right (5,0) gives (0,5),
            // which keeps the effect upright; moving up (0,5) gives (-5,0), which tilts it to the
            // left.
            var velocity2D = new Vector3(-velocity.y, velocity.x);
            // The blend is not normalized; LookRotation normalizes the resulting up vector.
            var targetUp = Vector3.Lerp(kVector3Up, velocity2D, speedT);

            Quaternion targetRotation = Quaternion.LookRotation(kVector3Forward, targetUp);
            // The target comes first, so _rotationSmooth is the share of the old rotation kept.
            _rotation = Quaternion.Lerp(targetRotation, _rotation, _rotationSmooth);

            _transform.localRotation = _rotation;
        }
        
        private void UpdateSpeed(Vector2 velocity)
        {
            float mag = velocity.magnitude;
            _speed = Mathf.Lerp(mag, _speed, _speedSmooth);
        }

        private void UpdateParticles()
        {
            // Negative, so particles stream along -x, and faster as the camera moves faster.
            _velocityModule.xMultiplier = -_speed * _data.cameraSpeedFactor * _velocityFactor;

            // Both emission rates map speed across stopMoveSpeedRange onto the direction's rate
            // ranges.
            float rateOverTime     = MathExt.LerpClamp(_speed, _data.stopMoveSpeedRange, _data.rateOverTimeRange);
            float rateOverDistance = MathExt.LerpClamp(_speed, _data.stopMoveSpeedRange, _data.rateOverDistanceRange);

            // Emission curves are struct copies; a change takes effect only when the copy is
            // written back to the module.
            var rotRateOverTime = _emissionModule.rateOverTime;
            rotRateOverTime.constant = rateOverTime;
            _emissionModule.rateOverTime = rotRateOverTime;

            var rotRateOverDist = _emissionModule.rateOverDistance;
            rotRateOverDist.constant = rateOverDistance;
            _emissionModule.rateOverDistance = rotRateOverDist;
        }

        private void UpdateAudio()
        {
            float pitch = MathExt.Lerp(_speed, _speedRange, _pitchRange);
            _audio.pitch = pitch;
        }

        private void StartAudio()
        {
            // Killing the running fade first stops an unfinished fade-out from fighting the new
            // fade-in; StopAudio does the same in reverse.
            TweenUtility.KillSafe(_audioTween);
            _audioTween = AudioSourceUtility.FadeInAndUnPause(_audio, _audioFadeInDuration, _audioVolume);
        }
        
        private void StopAudio()
        {
            TweenUtility.KillSafe(_audioTween);
            _audioTween = AudioSourceUtility.FadeOutAndPause(_audio, _audioFadeOutDuration);
        }

        /// <summary>
        /// Inspector button. It goes through the property, so the new direction's data is applied.
        /// </summary>
        [Button]
        private void ToggleDirection()
        {
            switch(_direction)
            {
                case Direction.InYourFace:
                    direction = Direction.InYourButt;
                break;

                case Direction.InYourButt:
                    direction = Direction.InYourFace;
                break;
            }
        }

        #endregion
    }
}
