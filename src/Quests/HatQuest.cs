/*
 * Flies a hat along authored child paths near the driver while the wind blows, until a collectable
 * taker touches it. On instantiation the paths are split into one group per wind direction, each
 * holding reachable and unreachable paths, and the hat subscribes to vehicle state changes. On
 * spawn two coroutines run side by side: FlyCoroutine picks a path, sets the wind and tweens the
 * position root along it, while MoveCoroutine keeps the ground-avoidance root above sampled
 * terrain and spins the rotation root. A take performs the quest and switches to following the
 * driver until recycling; a crash-like vehicle state reports failure instead.
 */
using System;
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using DALRITRO.Utilities;
using Weather;
using QuestInternal = Quests.HatInternal;

namespace Quests
{
    public class HatQuest : BaseQuestObstacle
    {
        /// <summary>
        /// Holds the paths for one wind direction, split by type. After CapturePathGroup both
        /// arrays are non-empty.
        /// </summary>
        private struct PathGroup
        {
            public QuestInternal.HatPath[] reachable;
            public QuestInternal.HatPath[] unreachable;
        }

        /// <summary>
        /// Added to the ground height sampled under the driver when a path starts. A ground sample
        /// at y 5 places the object at y -95, and the path's local points are laid out from there.
        /// </summary>
        private const float kPathGroundLevel = -100f;
        private const QuestName kQuestName = QuestName.ST_Hat;

        private static readonly Vector3 kForward = Vector3.forward;
        private static readonly Quaternion kNoRotation = Quaternion.identity;
        private static readonly int kCaptureTriggerHash = Animator.StringToHash("Capture");

        public static event Action onSpawn;
        public static event Action onFarMiss;
        public static event Action onCloseMiss;

        [SerializeField]
        private HatTakeTrigger _trigger;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private TrailRenderer _trail;

        [SerializeField]
        private Transform _positionRoot;

        [SerializeField]
        private Transform _groundAvoidanceRoot;

        [SerializeField]
        private Transform _rotationRoot;

        [SerializeField]
        private GameObject _visibleObject;

        [SerializeField]
        private HatQuestPreset _preset;

        [Header("Debug")]
        [SerializeField]
        private SpriteRenderer _debugTakeIndicator;

        [SerializeField, ReadOnly]
        private float _speed;

        [SerializeField, ReadOnly]
        private float _speedFactor;

        private Action _onTriggerCallback;
        private BaseVehicleController _vehicle;

        /// <summary>
        /// Starts as Unreachable, so the first path picked is unreachable. Spawning does not reset
        /// it, so the alternation carries on from the previous spawn.
        /// </summary>
        private QuestInternal.HatPathType _currentPathType = QuestInternal.HatPathType.Unreachable;

        private Windy _windyWeather;

        /// <summary>
        /// These handles are kept so OnPush and Capture can stop each coroutine through
        /// StopCoroutineSafe, which takes them by ref.
        /// </summary>
        private Coroutine _windCoroutine;
        private Coroutine _moveCoroutine;
        private Coroutine _easeCoroutine;
        private Coroutine _flyCoroutine;

        private Tween _pathFlyTween;
        private Tween _normalRotationTween;
        private Tween _stopFlyingTween;

        /// <summary>
        /// Velocity state that Mathf.SmoothDamp reads and writes, carried from frame to frame for
        /// the vertical ground avoidance.
        /// </summary>
        private float _verticalSpeed;
        private bool _isActive;
        /// <summary>
        /// Once set, FlyCoroutine finishes the path it is flying and then leaves its loop instead
        /// of picking another.
        /// </summary>
        private bool _suppressPathCycling;

        private PathGroup[] _pathGroups;

        /// <summary>
        /// Each counter holds how many more paths of the current type remain before GetPaths
        /// switches type.
        /// </summary>
        private int _reachablePathsLeft;
        private int _unreachablePathsLeft;
        /// <summary>
        /// Round-robin index into _pathGroups. It advances once per picked path and is not reset on
        /// spawn.
        /// </summary>
        private int _currentPathGroupIndex;

        private float _debugTakeIndicatorAlpha;

        public override QuestName questName { get { return QuestName.ST_Hat; } }

        /// <summary>
        /// Kills the tweens that can outlive the coroutines and drops the vehicle subscription.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _stopFlyingTween.KillSafe(false);
            _normalRotationTween.KillSafe(false);
            Unsubscribe();
        }

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            _vehicle = BaseRaceManager.I.vehicle;
            _trigger.Init(OnTake);
            CaptureWeather();
            // CapturePaths fails for any direction that lacks reachable or unreachable paths, so a
            // prefab built that way fails here at instantiation.
            CapturePaths();
            Subscribe();

            // Keeps the indicator's authored alpha so OnTake can restore it before fading; until
            // then the indicator is hidden.
            _debugTakeIndicatorAlpha = _debugTakeIndicator.color.a;
            _debugTakeIndicator.SetAlpha(0f);
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);
            _isActive = true;
            _suppressPathCycling = false;
            // Both coroutines run together: FlyCoroutine moves _positionRoot along paths, while
            // MoveCoroutine adjusts its child roots for height and spin.
            _moveCoroutine = StartCoroutine(MoveCoroutine());
            _flyCoroutine = StartCoroutine(FlyCoroutine());
            DelegateUtility.InvokeSafe(onSpawn);
        }

        public override void OnPush()
        {
            base.OnPush();
            _isActive = false;
            CoroutineUtility.StopCoroutineSafe(this, ref _windCoroutine);
            CoroutineUtility.StopCoroutineSafe(this, ref _moveCoroutine);
            CoroutineUtility.StopCoroutineSafe(this, ref _easeCoroutine);
            CoroutineUtility.StopCoroutineSafe(this, ref _flyCoroutine);
        }

        /// <summary>
        /// If the wind already blows in the requested direction and is on, it is re-asserted
        /// without waiting. Otherwise it is turned off, waits windyRestartDelay, and then comes
        /// back on in the new direction. With no Windy weather captured, the coroutine ends at
        /// once.
        /// </summary>
        private IEnumerator ChangeWindCoroutine(Windy.Direction direction)
        {
            if (_windyWeather != null)
            { 
                if(_windyWeather.direction != direction || !_windyWeather.state)
                {
                    _windyWeather.state = false;
                    yield return new WaitForSeconds(_preset.windyRestartDelay);
                }

                _windyWeather.direction = direction;
                _windyWeather.state = true;
            }
        }

        private IEnumerator MoveCoroutine()
        {
            var isSequential = true;
            var angle = 0f;

            while(true)
            {
                float delta = Time.deltaTime;
                // A zero delta, as when time is paused, changes neither the height nor the spin.
                if (delta > 0f)
                {
                    float xOffset = _preset.sampleXOffset;

                    Vector2 position = (Vector2)_groundAvoidanceRoot.position;
                    Vector2 center = position;
                    Vector2 left = position;
                    Vector2 right = position;

                    left.x -= xOffset;
                    right.x += xOffset;

                    // The non-short-circuit & makes all three ground samples run every frame. The
                    // height is adjusted only when every sample succeeds.
                    if (isSequential & SurfaceHelper.Sample(ref center, true) & SurfaceHelper.Sample(ref left, true) & SurfaceHelper.Sample(ref right, true))
                    {
                        // The highest ground point among the centre and the points sampleXOffset
                        // to either side.
                        float max = Mathf.Max(Mathf.Max(center.y, left.y), right.y);

                        float diff = position.y - max;
                        // The target is the ground plus whichever is larger, the current clearance
                        // or minHeight. With ground at 2 and minHeight 1, a hat at 2.5 targets 3,
                        // while a hat at 6 keeps 6.
                        float minDiff = max + Mathf.Max(diff, _preset.minHeight);
                        // Rising uses posYPosSmooth. Sinking, or holding at the target, uses
                        // posYNegSmooth.
                        float time = (minDiff > position.y) ? _preset.posYPosSmooth : _preset.posYNegSmooth;

                        position.y = Mathf.SmoothDamp(position.y, minDiff, ref _verticalSpeed, time);
                    }

                    _groundAvoidanceRoot.ReplaceXY(position);

                    _rotationRoot.localRotation = Quaternion.AngleAxis(angle, kForward);
                    // AngleAxis takes degrees, so the spin advances by rotationSpeed degrees per
                    // second, and the angle keeps growing without wrapping.
                    angle += delta * _preset.rotationSpeed;
                }

                yield return null;
            }
        }

        private IEnumerator FlyCoroutine()
        {
            var chuController = _vehicle.chuDriver;
            var driverTransform = chuController.transform;

            // The counters are refilled from the preset on each spawn. GetPaths decrements before
            // testing for zero, so a count of N gives N paths of a type before switching. With a
            // count of 0 the value goes below zero and the type stays put.
            _reachablePathsLeft = _preset.reachablePathsInRaw;
            _unreachablePathsLeft = _preset.unreachablePathsInRaw;

            while (!_suppressPathCycling)
            {
                var pathGroup = _pathGroups[_currentPathGroupIndex];
                // The index advances before the pick and wraps. With two groups, consecutive paths
                // alternate wind direction.
                _currentPathGroupIndex = (_currentPathGroupIndex + 1) % _pathGroups.Length;

                var paths = GetPaths(pathGroup);
                var path = RandomUtility.GetItemByProbabilities(paths);

                if (path)
                {
                    var positions = path.positions;

                    if (!positions.IsNullOrEmpty())
                    {
                        // The hat stays hidden through the delay and the jump to the first path
                        // point, and reappears only once the tween has started.
                        _visibleObject.SetActive(false);

                        // The wind change starts before the delay, so its restart delay overlaps
                        // the path delay instead of adding to it.
                        StartProperWind(path.direction);

                        float pathDelay = _preset.pathsDelayRange.Random();
                        yield return new WaitForSeconds(pathDelay);

                        yield return _windCoroutine;

                        var speedCurve = path.speedCurve;
                        // For example, a length of 30 with pathSpeed 10 and speedFactor 1.5 gives
                        // 2 seconds at a time scale of 1; the speed curve below then stretches or
                        // squeezes that.
                        float duration = path.length / (_preset.pathSpeed * path.speedFactor);

                        _positionRoot.ReplaceLocalXY(positions[0]);
                        // Zeroing the avoidance offset makes each path start from its authored
                        // height, not from where the previous path left off.
                        _groundAvoidanceRoot.localPosition = Vector3.zero;

                        // put to ground level
                        Vector2 driverPosition = driverTransform.position;
                        SurfaceHelper.Sample(ref driverPosition, true);
                        driverPosition.y += kPathGroundLevel;

                        _transform.position = driverPosition;
                        // Cleared after the teleport, so the trail draws no streak from the
                        // previous spot.
                        _trail.Clear();

                        // Linear easing leaves all speed variation to the speed curve, which is
                        // applied through timeScale in the loop below.
                        _pathFlyTween = _positionRoot
                            .DOLocalPath(positions, duration, PathType.CatmullRom, PathMode.Sidescroller2D, 10)
                            .SetEase(Ease.Linear);

                        yield return _pathFlyTween.WaitForStart();
                        _visibleObject.SetActive(true);

                        // Each frame the time scale is set to the curve value at the elapsed
                        // fraction. A curve value of 0.5 at 40% of the path halves the speed
                        // there.
                        while (_pathFlyTween.IsActive() && !_pathFlyTween.IsComplete())
                        {
                            float elapsed = _pathFlyTween.ElapsedPercentage(true);
                            float factor = speedCurve.Evaluate(elapsed);

                            _pathFlyTween.timeScale = factor;
                            yield return null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Approaches the point at followOffset from the driver over followApproachDuration. Each
        /// frame it covers the remaining gap divided by the remaining time, times delta, so it
        /// arrives as time runs out. With 2 units left, 0.5 s left and a delta of 0.1, it moves
        /// 0.4. It then pins to that point for followPinnedDuration and recycles.
        /// </summary>
        private IEnumerator FollowCoroutine()
        {
            var followOffset = _preset.followOffset;
            var chuController = _vehicle.chuDriver;
            var driverTransform = chuController.transform;

            // moving toward
            var time = 0f;
            var endTime = _preset.followApproachDuration;

            while (time < endTime)
            {
                float delta = Time.deltaTime;
                if (delta > 0f)
                {
                    Vector3 diff = (driverTransform.position + followOffset) - _groundAvoidanceRoot.position;
                    _groundAvoidanceRoot.position += diff / (endTime - time) * delta;

                    time += delta;
                }

                yield return null;
            }

            // hold close
            time = 0f;
            endTime = _preset.followPinnedDuration;

            while (time < endTime)
            {
                float delta = Time.deltaTime;
                if (delta > 0f)
                {
                    _groundAvoidanceRoot.position = driverTransform.position + followOffset;
                    time += delta;
                }

                yield return null;
            }

            Recycle();
        }

        private void StartProperWind(Windy.Direction direction)
        {
            // Any running wind change is stopped first, so only one coroutine writes the wind
            // state.
            CoroutineUtility.StopCoroutineSafe(this, ref _windCoroutine);
            _windCoroutine = StartCoroutine(ChangeWindCoroutine(direction));
        }

        /// <summary>
        /// Returns the array for the current type and counts it down. The switch happens on the
        /// call that takes the last path of a run, and that call still returns the old type. With
        /// reachablePathsInRaw at 2, the order is reachable, reachable, then unreachable. Any other
        /// type value throws.
        /// </summary>
        private QuestInternal.HatPath[] GetPaths(PathGroup group)
        {
            switch (_currentPathType)
            {
                case QuestInternal.HatPathType.Reachable:
                    _reachablePathsLeft--;
                    if (_reachablePathsLeft == 0)
                    {
                        _currentPathType = QuestInternal.HatPathType.Unreachable;
                        _reachablePathsLeft = _preset.reachablePathsInRaw;
                    }
                    return group.reachable;

                case QuestInternal.HatPathType.Unreachable:
                    _unreachablePathsLeft--;
                    if (_unreachablePathsLeft == 0)
                    {
                        _currentPathType = QuestInternal.HatPathType.Reachable;
                        _unreachablePathsLeft = _preset.unreachablePathsInRaw;
                    }
                    return group.unreachable;

                default:
                    throw new Exception("Unhandled type!");
            }
        }

        /// <summary>
        /// Stops MoveCoroutine and FlyCoroutine first, so neither the ground avoidance nor the
        /// speed-curve loop overwrites the follow position or the tween's timeScale. The path tween
        /// then eases its time scale to 0 over the approach duration and is killed, while the
        /// rotation eases back to identity.
        /// </summary>
        private void Capture()
        {
            float duration = _preset.followApproachDuration;

            CoroutineUtility.StopCoroutineSafe(this, ref _moveCoroutine);
            CoroutineUtility.StopCoroutineSafe(this, ref _flyCoroutine);

            StartCoroutine(FollowCoroutine());

            _stopFlyingTween = _pathFlyTween.DOTimeScale(0f, duration)
                .OnComplete(() => _pathFlyTween.KillSafe(false));

            _normalRotationTween = _rotationRoot.DOLocalRotateQuaternion(kNoRotation, duration);

            _animator.SetTrigger(kCaptureTriggerHash);
        }

        private void OnTake()
        {
            // In debug capture mode a take only flashes the indicator: DOKill stops any earlier
            // fade, and the alpha is restored and faded out over 2 seconds. The hat keeps flying
            // and nothing is performed.
            if (_preset.isDebugCapture)
            {
                _debugTakeIndicator.DOKill();
                _debugTakeIndicator.SetAlpha(_debugTakeIndicatorAlpha);
                _debugTakeIndicator.DOFade(0f, 2f);
            }
            else
            {
                Perform();
                Capture();
            }
        }

        /// <summary>
        /// Reacts only while spawned and not yet performed. The crash-like states stop new paths
        /// after the current one and report Failure; any other state is ignored.
        /// </summary>
        private void OnVehicleStateChanged(VehicleState vehicleState)
        {
            if (!_isActive) return;
            if (_passState == QuestObstaclePassState.Performed) return;

            switch (vehicleState)
            {
                case VehicleState.Crashed:
                case VehicleState.RolledBack:
                case VehicleState.Stuck:
                case VehicleState.Fallen:
                    _suppressPathCycling = true;
                    _passState = QuestObstaclePassState.Failure;
                    QuestObstaclePassInformer.InformOnPass(this);
                    break;
            }
        }

        /// <summary>
        /// Raises the miss events only when the pass state is Ignored: Enter raises the far miss
        /// and Exit raises the close miss.
        /// </summary>
        public override void OnPassTrigger(ObstaclePassTriggerState state)
        {
            if (_passState == QuestObstaclePassState.Ignored)
            {
                switch (state)
                {
                    case ObstaclePassTriggerState.Enter:
                        DelegateUtility.InvokeSafe(onFarMiss);
                        break;

                    case ObstaclePassTriggerState.Exit:
                        DelegateUtility.InvokeSafe(onCloseMiss);
                        break;
                }
            }
        }

        /// <summary>
        /// The button lets this run again from the inspector at runtime. Groups are built for
        /// InYourButt and then InYourFace, which is the order the round robin follows.
        /// </summary>
        [BitStrap.Button(BitStrap.ExecutionMode.Runtime)]
        private void CapturePaths()
        {
            var paths = GetComponentsInChildren<QuestInternal.HatPath>();
            var directions = new[] { Windy.Direction.InYourButt, Windy.Direction.InYourFace };
            var directionsLength = directions.Length;

            _pathGroups = new PathGroup[directionsLength];

            for (int i = 0, count = directionsLength; i < count; i++)
            {
                var direction = directions[i];
                _pathGroups[i] = CapturePathGroup(paths, direction);
            }
        }

        private PathGroup CapturePathGroup(QuestInternal.HatPath[] allPaths, Windy.Direction direction)
        {
            var group = new PathGroup();

            // The query is lazy and enumerated twice; ToArray fixes each result before the
            // emptiness checks.
            var directionPaths = allPaths.Where(p => p.direction == direction);
            var reachable = directionPaths.Where(p => p.type == QuestInternal.HatPathType.Reachable).ToArray();
            var unreachable = directionPaths.Where(p => p.type == QuestInternal.HatPathType.Unreachable).ToArray();

            ThrowIf.Argument.IsEqualTo(reachable.Length, 0, "Reachable paths for '{0}' direction not found!", direction.ToName());
            ThrowIf.Argument.IsEqualTo(unreachable.Length, 0, "Unreachable paths for '{0}' direction not found!", direction.ToName());

            group.reachable = reachable;
            group.unreachable = unreachable;

            return group;
        }

        private void CaptureWeather()
        {
            var weatherController = BaseRaceManager.I.weatherController;
            // The cast yields null when the Windy entry is missing or of another type, and
            // ChangeWindCoroutine then does nothing.
            _windyWeather = weatherController.Get(WeatherType.Windy) as Windy;
        }

        private void Subscribe()
        {
            BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
            vehicle.onStateChanged += OnVehicleStateChanged;
        }

        private void Unsubscribe()
        {
            // Skipped when the race manager is already destroyed or has no vehicle, as can happen
            // during scene teardown.
            if(BaseRaceManager.isDestroyed == false)
            {
                BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
                if (vehicle != null)
                {
                    vehicle.onStateChanged -= OnVehicleStateChanged;
                }
            }
        }
    }
}
