/*
 * Runs a tornado that is born at a preset screen x and then moves along a path sampled by the
 * manager's generators. It dies when its lifetime expires or when it leaves the allowed viewport
 * band, and it can be reborn after a delay. Three coroutines share the tornado's state. Born sets
 * the flags and starts them, and Die clears the flags so each loop winds down. Init must find a
 * TornadoManager; otherwise _isInited stays false and Begin and End do nothing.
 */
using System.Collections;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;

namespace Weather
{
    public abstract class BaseTornado : BaseWeather
    {
        #region Variables

        protected static readonly int kIsAliveBoolHash = Animator.StringToHash("IsAlive");
        protected static readonly int kIdleStateHash = Animator.StringToHash("Limbo");
        protected static readonly Vector3 kForward = Vector3.forward;

        [SerializeField]
        protected Transform _root;

        [SerializeField]
        protected Animator _animator;

        [SerializeField]
        protected TornadoWeatherPreset _preset;

        protected ParticleSystem[] _particles;

        protected WunderCameraAnchors _cameraAnchors;

        protected BasePathGenerator _pathGenerator;
        protected BasePathGenerator _topLimitPathGenerator;

        protected Coroutine _liveCoroutine;
        protected Coroutine _followCoroutine;
        protected Coroutine _speedCoroutine;
        protected Coroutine _rebornCoroutine;

        protected bool _isInited;

        protected bool _isAlive;
        protected bool _isFollowingPath;
        protected bool _isChangingDirection;


        /// <summary>
        /// Set by Die to the death duration; PathFollowCoroutine keeps moving the tornado for this
        /// long after death.
        /// </summary>
        protected float _followPathDuration;

        protected float _speed;

        #endregion


        protected BaseTornado()
        {
            _type = WeatherType.Tornado;
        }

        #region Actions

        #region Overrides of BaseWeather

        public override void Init(WeatherController owner, WeatherController.Exposed exposed)
        {
            base.Init(owner, exposed);

            InitCamera();
            InitInternal();
        }

        public override bool Begin()
        {
            // When no manager was found at Init, the path generators and particles are missing, so
            // nothing can run.
            if (!_isInited)
            {
                return false;
            }

            bool didBegin = base.Begin();

            if (didBegin)
            {
                Born();
            }

            return didBegin;
        }

        public override bool End()
        {
            if (!_isInited)
            {
                return false;
            }

            bool didBegin = base.End();

            if (didBegin)
            {
                // The running LiveCoroutine then sees _isAlive false, leaves its loop and calls
                // Die(false), so no rebirth is scheduled. A rebirth that is already pending is
                // stopped here.
                _isAlive = false;
                CoroutineUtility.StopCoroutineSafe(this, ref _rebornCoroutine);
            }

            return didBegin;
        }

        #endregion


        #region Regular

        private void InitCamera()
        {
            WunderCamera camera = _owner.camera;

            _cameraAnchors = camera.anchors;
        }

        protected void InitInternal()
        {
            TornadoManager manager = TornadoManager.I;

            // The manager is a Unity object here, so this also fails when it has been destroyed.
            if (manager)
            {
                Transform parent = manager.parent;

                _pathGenerator         = manager.pathGenerator;
                _topLimitPathGenerator = manager.topLimitPathGenerator;

                _transform.SetParent(parent);

                _particles = GetComponentsInChildren<ParticleSystem>();

                var l = _particles.Length;

                for (int i = 0; i < l; i++)
                {
                    ParticleSystem particles = _particles[i];
                    ParticleSystem.EmissionModule emission = particles.emission;
                    // Emission starts off at Init.
                    emission.enabled = false;
                }


                _isInited = true;
            }
        }

        protected virtual void Born()
        {
            ClearParticles();
            SetBornPosition();

            _isAlive               = true;
            _isFollowingPath       = true;
            _isChangingDirection    = true;

            // Stopping the old coroutines first keeps a rebirth from running two copies of each
            // loop on the same fields.
            CoroutineUtility.StopCoroutineSafe(this, ref _liveCoroutine);
            CoroutineUtility.StopCoroutineSafe(this, ref _followCoroutine);
            CoroutineUtility.StopCoroutineSafe(this, ref _speedCoroutine);

            _liveCoroutine = StartCoroutine(LiveCoroutine());
            _speedCoroutine = StartCoroutine(SpeedControlCoroutine());
            _followCoroutine = StartCoroutine(PathFollowCoroutine());

            _animator.SetBool(kIsAliveBoolHash, true);
        }

        protected virtual void Die(bool canReborn = true)
        {
            float preferredRebornDelay = _preset.rebornDelay;
            float preferredDeathDuration = _preset.deathDuration;

            _isAlive               = false;
            _isFollowingPath = false;
            _isChangingDirection    = false;
            // The tornado keeps drifting along the path for this time while the animator plays the
            // death state.
            _followPathDuration = preferredDeathDuration;

            _animator.SetBool(kIsAliveBoolHash, false);

            CoroutineUtility.StopCoroutineSafe(this, ref _rebornCoroutine);

            if (canReborn)
            {
                // The rebirth waits for death plus the reborn delay; for example, death 2 and
                // reborn 3 call Born 5 s after Die.
                _rebornCoroutine = CoroutineUtility.Invoke(this,
                                                           Born,
                                                           preferredRebornDelay + preferredDeathDuration,
                                                           false);
            }
        }

        protected void SetBornPosition()
        {
            var screenPoint = new Vector3(_preset.screenAppearPoint, 0f);
            // The cast drops z, so the tornado is placed at z 0 at the world point for viewport y
            // 0.
            var worldPoint = (Vector2) _cameraAnchors.GetWorldPoint(screenPoint);

            _transform.position = worldPoint;
        }

        protected IEnumerator LiveCoroutine()
        {
            float time = 0f;
            float duration = _preset.lifeDuration;

            // The loop ends on lifetime, on _isAlive being cleared by End, or on leaving the
            // allowed band; for example, with a range of 0.1 to 0.9, x 0.95 ends the life early.
            while (_isAlive && time < duration)
            {
                Vector3 position = _transform.position;
                FloatRange horizontalRange = _preset.screenAliveArea;
                float horizontalRatio = _cameraAnchors.GetViewportPoint(position).x;

                if (horizontalRatio < horizontalRange.min ||
                    horizontalRatio > horizontalRange.max)
                {
                    break;
                }

                time += Time.deltaTime;

                yield return null;
            }

            // The tornado is reborn only when the loop ended while still alive, that is, not after
            // End.
            Die(_isAlive);
        }

        protected IEnumerator SpeedControlCoroutine()
        {
            _speed = _preset.speed;

            float absAngle = _preset.absAngle;
            float middleSpeed = _preset.middleSpeed;

            // Runs until Die clears _isChangingDirection; each pass eases _speed from its current
            // value to the preset speed.
            while (_isChangingDirection)
            {
                float startSpeed = _speed;
                float endSpeed = _preset.speed;
                float duration = _preset.speedChangeTime;
                float time = 0f;

                float t = 0f;

                while (t < 1f && _isChangingDirection)
                {
                    t = time / duration;
                    // The eased value is sin(raw × 0.25), so with a speed change time of 2, raw 1
                    // at 2 s gives t ≈ 0.247.
                    t = Mathf.Sin(t * .25f);

                    _speed = Mathf.Lerp(startSpeed, endSpeed, t);

                    // The tilt follows how far the speed is from middleSpeed; for example, speed
                    // 5, middle 3 and factor 10 give 20°, which a limit of 15 clamps to 15°.
                    float angle = (_speed - middleSpeed) * _preset.speedAngleFactor;
                    angle = Mathf.Clamp(angle, -absAngle, absAngle);

                    _root.localRotation = Quaternion.AngleAxis(angle, kForward);

                    float deltaTime = Time.deltaTime;

                    time += deltaTime;

                    yield return null;
                }
            }
        }

        protected IEnumerator PathFollowCoroutine()
        {
            float time = 0f;

            // After death _isFollowingPath is false, so the loop runs only while elapsed time is
            // below the death duration; time counts from death.
            while (_isFollowingPath || time < _followPathDuration)
            {
                float deltaTime = Time.deltaTime;

                var preferredPosition = (Vector2) _transform.position;
                // The tornado moves forward by speed × frame time in x, and the path then sets y
                // at that x.
                preferredPosition.x += _speed * deltaTime;


                var limitPosition = preferredPosition;
                _pathGenerator.SampleDeep(ref preferredPosition, true);

                if (_topLimitPathGenerator)
                {
                    _topLimitPathGenerator.SampleDeep(ref limitPosition, true);

                    // The top-limit path caps the height, so the tornado never rises above it.
                    preferredPosition.y = Mathf.Min(preferredPosition.y, limitPosition.y);
                }

                _transform.position = preferredPosition;


                if (!_isFollowingPath)
                {
                    time += deltaTime;
                }

                yield return null;
            }
        }

        protected void ClearParticles()
        {
            // Clear(true) also clears child systems, so no old particles remain at a rebirth.
            int l = _particles.Length;

            for (int i = 0; i < l; i++)
            {
                _particles[i]
                    .Clear(true);
            }
        }

        #endregion

        #endregion
    }
}
