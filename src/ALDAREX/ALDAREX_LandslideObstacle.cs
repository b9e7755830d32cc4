/*
 * Lays a strip of surface slices along the terrain when the landslide is spawned, then makes them
 * drop one after another once the vehicle reaches the start trigger. OnSpawn resets the hit flags,
 * works out the length and expected slice count, places the end point and trigger span, and starts
 * SpawnSlicesCoroutine. The start trigger adds a camera target, starts FallCoroutine and turns on
 * the lightning, and the end trigger undoes the camera and lightning. Slices come from a component
 * pool and are tracked in a ring buffer. When the buffer is full the oldest slice is reused, and
 * _reusedSliceCount shifts fall indices to match. The damager follows the vehicle until
 * OnVehicleHit reports a hit.
 */
using System.Collections;
using DALRITRO.Collections;
using DALRITRO.Utilities;
using WunderCameraExtra;

using UnityEngine;

namespace ALDAREX {

    public class ALDAREX_LandslideObstacle : BaseUsualObstacle {
        /// <summary>
        /// Seconds between a vehicle hit and turning on the camera fix zone.
        /// </summary>
        private const float kCameraFixZoneDelay = 0.1f;

        #region Serizalized
        [SerializeField]
        private Transform _endPoint;
        [SerializeField]
        private ALDAREX_LandslideVehicleTrigger _startTrigger;
        [SerializeField]
        private ALDAREX_LandslideVehicleTrigger _endTrigger;
        [SerializeField]
        private ALDAREX_LandslideLightning _lightning;
        [SerializeField]
        private ALDAREX_LandslideDamager _damager;
        [SerializeField]
        private WunderCameraZone _fixZone;
        [SerializeField]
        private ALDAREX_LandslideObstaclePreset _preset;
        #endregion

        /// <summary>
        /// Cached so push and pop can toggle activation.
        /// </summary>
        private GameObject _gameObject;

        private WorldBuilder _worldBuilder;
        private WunderCameraFollower _cameraFollower;
        private BaseFollowerTarget _dangerFollowerTarget;

        private BasePathGenerator _surfacePathGenerator;
        
        /// <summary>
        /// The pool owns the slice instances, and the buffer holds the spawned ones in spawn order
        /// with the oldest at the front.
        /// </summary>
        private ComponentPool<ALDAREX_LandslideSlice> _pool;
        private RingBuffer<ALDAREX_LandslideSlice> _buffer;

        private float _length;
        /// <summary>
        /// Length divided by slice width, used to turn a slice index into 0..1 fall progress.
        /// </summary>
        private int _predictedSliceCount;
        /// <summary>
        /// How many times a front slice was reused, so it is also how far buffer indices lag behind
        /// overall slice indices.
        /// </summary>
        private int _reusedSliceCount;
        
        private bool _isVehicleHit;
        private bool _isFalling;

        public override UsualObstacleType type => UsualObstacleType.FinalLandslide;

        #region Init
        public override void OnInstantiate() {
            base.OnInstantiate();

            _gameObject = gameObject;

            // The race manager and its world builder and camera must already exist when the
            // obstacle is instantiated.
            var raceManager = UnitySemiSingleton<BaseRaceManager>.I;
            _worldBuilder = raceManager.worldBuilder;
            _cameraFollower = raceManager.camera.follower;

            _surfacePathGenerator = _worldBuilder.surfacePathGenerator;

            _damager.Init(OnVehicleHit);

            InitTriggers();
            InitSlicePool();
            InitLightning();
        }

        /// <summary>
        /// The buffer capacity equals the pool size, so once the buffer is full new slices are
        /// taken from its front instead of the pool.
        /// </summary>
        private void InitSlicePool() {
            var size = _preset.slicePoolSize;
            var prefab = _preset.slicePrefab;

            _pool = new ComponentPool<ALDAREX_LandslideSlice>(size, prefab, _transform);
            _buffer = new RingBuffer<ALDAREX_LandslideSlice>(size);
        }

        private void InitTriggers() {
            _startTrigger.Init(OnStartTrigger);
            _endTrigger.Init(OnEndTrigger);
        }

        private void InitLightning() {
            _lightning.Init();
            _lightning.SetState(false, true);
        }

        /// <summary>
        /// Places the end point _length along x, and registers state points at the start (false)
        /// and the end (true) with the surface generator. It then arms both triggers, which disable
        /// themselves after firing once.
        /// </summary>
        private void ScheduleEnd() {
            var endPosition = _transform.position;
            endPosition.x += _length;
            _endPoint.position = endPosition;

            _surfaceGenerator.AddStatePoint(_transform, false);
            _surfaceGenerator.AddStatePoint(_endPoint, state: true);
            
            _endTrigger.state = true;
            _startTrigger.state = true;
        }
        #endregion

        #region Grow
        public override bool canGenerate => true;

        /// <summary>
        /// Pushes later generated content past the landslide length.
        /// </summary>
        public override float generatorOffset => base.generatorOffset + _length;

        public override void OnPush() {
            base.OnPush();

            // Returns every slice to the pool and empties the buffer before the obstacle is
            // deactivated.
            Clean();
            _isFalling = false;

            _gameObject.SetActive(false);
        }

        public override void OnPop() {
            base.OnPop();

            _gameObject.SetActive(true);
        }

        public override void OnSpawn(Vector2 point) {
            base.OnSpawn(point);

            _isVehicleHit = false;
            _damager.state = false;

            _fixZone.state = false;

            _length = _preset.length;
            // For example, length 16 with slice width 0.5 gives 32 predicted slices.
            _predictedSliceCount = Mathf.RoundToInt(_length / _preset.slicePrefab.GetWidth());

            ScheduleEnd();

            StartCoroutine(SpawnSlicesCoroutine());
        }

        /// <summary>
        /// A slice at spawned distance s waits until the world builder moment is greater than
        /// startMoment + s - spawnMomentOffset. With an offset of -3, the first slice waits until
        /// the moment is 3 past the start. Because the loop runs while spawnedLength &lt;= _length,
        /// the last slice can run past the length by up to one slice offset.
        /// </summary>
        private IEnumerator SpawnSlicesCoroutine() {
            var point = (Vector2)_transform.position;
            var startMoment = _worldBuilder.moment;
            var spawnedLength = 0F;

            var momentOffset = _preset.spawnMomentOffset;
            _reusedSliceCount = 0;

            while (spawnedLength <= _length) {
                while (startMoment + spawnedLength >= _worldBuilder.moment + momentOffset) {
                    yield return null;
                }
                
                // SampleDeep moves the point onto the surface. If it fails, the same point is
                // retried on the next frame.
                if (_surfacePathGenerator.SampleDeep(ref point, true)) {
                    ALDAREX_LandslideSlice slice;

                    if (_buffer.isFull == false) {
                        slice = _pool.Pop();
                    } else {
                        // Reuses the oldest slice instead of popping a new one, and counts the
                        // reuse.
                        slice = _buffer.front;
                        
                        ++_reusedSliceCount;
                    }

                    _buffer.PushBack(slice);
                    slice.OnSpawn(point);

                    var offset = slice.offset;
                    point.x += offset;
                    spawnedLength += offset;
                } else {
                    yield return null;
                }
            }
        }
        #endregion

        #region Fall
        [BitStrap.Button(BitStrap.ExecutionMode.Runtime)]
        private void Fall(Transform vehicleTransform) {
            StartCoroutine(FallCoroutine(vehicleTransform));
        }

        /// <summary>
        /// The time budget starts at fallDelay and each dropped slice adds its step to nextTime.
        /// With a 0.32 delay and a 0.04 step, about nine slices drop in the first frame and later
        /// ones are spaced by step. Dropping waits whenever it has caught up with the spawned
        /// slices.
        /// </summary>
        private IEnumerator FallCoroutine(Transform vehicleTransform) {
            var sliceIndex = 0;

            var time = _preset.fallDelay;
            var nextTime = 0F;

            var speedCurve = _preset.fallSpeedCurve;
            _isFalling = true;
            _damager.state = true;
            while (_isFalling == true) {
                var count = _buffer.count;
                // Converts the overall slice index into a buffer index by removing reused slices,
                // clamped at 0.
                var startIndex = Mathf.Max(0, sliceIndex - _reusedSliceCount);

                while (startIndex < count) {
                    if (nextTime > time) break;

                    // Slices beyond the predicted count are clamped to t = 1, the end of the
                    // curves.
                    var t = Mathf.Clamp01((float)sliceIndex / _predictedSliceCount);
                    var speed = speedCurve.Evaluate(t);
                    var step = _preset.GetFallStep(t);

                    // The speed curve value becomes the slice's own t, which the slice maps to a
                    // tween speed.
                    _buffer[startIndex].Fall(speed);

                    nextTime += step;
                    ++sliceIndex;
                    
                    startIndex = Mathf.Max(0, sliceIndex - _reusedSliceCount);
                }

                UpdateDamagerPosition(vehicleTransform);

                time += Time.deltaTime;
                yield return null;
            }
            _damager.state = false;
        }

        /// <summary>
        /// Until a hit, puts the damager on the surface under the vehicle, with x capped at the end
        /// point.
        /// </summary>
        private void UpdateDamagerPosition(Transform vehicleTransform) {
            if (_isVehicleHit == false) {
                var endX = _endPoint.position.x;
                var point = (Vector2)vehicleTransform.position;

                point.x = Mathf.Min(point.x, endX);

                if (_surfacePathGenerator.SampleDeep(ref point, true)) {
                    _damager.Place(point);
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Influence and offset act only on x, and the target blends in over cameraInDuration. The
        /// handle is kept for OnEndTrigger.
        /// </summary>
        private void StartDangerCamera(Transform vehicleTransform) {
            var influence = new Vector2(_preset.cameraInfluence, 0F);
            var offset = new Vector2(_preset.cameraOffset, 0F);
            var duration = _preset.cameraInDuration;

            _dangerFollowerTarget = _cameraFollower.AddTarget(vehicleTransform, influence, offset, duration);
        }

        /// <summary>
        /// Stops the damager from following the vehicle, then turns on the fix zone after
        /// kCameraFixZoneDelay.
        /// </summary>
        private void OnVehicleHit() {
            _isVehicleHit = true;

            this.Invoke(() => {
                _fixZone.state = true;
            }, kCameraFixZoneDelay);
        }

        private void OnStartTrigger(BaseVehicleController vehicle) {
            var vehicleTransform = vehicle.transform;

            StartDangerCamera(vehicleTransform);
            Fall(vehicleTransform);

            _lightning.SetState(true, false);
        }

        private void OnEndTrigger(BaseVehicleController vehicle) {
            // The target is removed only if the start trigger added one. Clearing the handle stops
            // a second removal.
            if (_dangerFollowerTarget != null) {
                var duration = _preset.cameraOutDuration;

                _cameraFollower.RemoveTarget(_dangerFollowerTarget, duration);

                _dangerFollowerTarget = null;
            }
            
            _lightning.SetState(false, false);
        }
        #endregion

        private void Clean() {
            _pool.PushAll();
            _buffer.ClearIfNotEmpty();
        }
    }
}
