/*
 * Runs a timed ice-spike attack along the ground. Init builds a spike pool and wires the damager's
 * hit callback, and a subclass starts a run with Run(duration). A run first raises spikes from the
 * controller's position out to both camera edges. Each frame it then spawns more spikes past the
 * camera's right edge and keeps the damager on the ground under the vehicle. After a hit, the
 * damager stops following and the run ends within the hit delay. At the end, live spikes sink and
 * the no-hit callback fires only if no hit happened; Stop ends early without that callback.
 */
using UnityEngine;
using System.Collections.Generic;
using DALRITRO.Utilities;

namespace Race.Common.Boss
{
    public abstract class BaseCrowIceSpikeController : MonoBehaviour
    {
        /// <summary>
        /// Rays start 5 units above the sample point and travel 10, so ground is found from 5 above
        /// to 5 below it.
        /// </summary>
        private static readonly Vector2 kRaycastOriginOffset = 5f * Vector2.up;
        private static readonly Vector2 kRaycastDirection = Vector2.down;
        private const float kRaycastDistance = 10f;

        [SerializeField]
        protected CrowIceSpikesDamager _damager = null;

        [Header("Pool"), SerializeField]
        protected Transform _spawnRoot = null;
        [SerializeField]
        protected CrowIceSpike _prefab = null;

        [SerializeField]
        protected float _centerOffset = 0.5f;
        [SerializeField]
        protected float _leftOffset = -0.5f;
        [SerializeField]
        protected float _rightOffset = 1f;

        [SerializeField]
        protected float _rightSpawnOffset = 0.25f;
        [SerializeField]
        protected float _spawnGap = 0.2f;

        [SerializeField]
        protected FloatRange _appearanceDelayRange = new FloatRange(0.07f, 0.09f);

        [SerializeField]
        protected float _disappearanceOnHitDelay = 0.5f;

        [SerializeField]
        protected int _poolSize = 64;


        // === Instance ==============================================================================

        // gc_alloc
        protected RaycastHit2D[] _hits = new RaycastHit2D[8];

        protected Transform _transform = null;
        protected Transform _damagerTransform = null;
        protected Transform _vehicleTransform = null;

        protected ComponentPool<CrowIceSpike> _pool = null;
        protected WunderCameraAnchors _cameraAnchors = null;

        protected ContactFilter2D _contactFilter;

        protected Coroutine _runCoroutine = null;

        /// <summary>
        /// World x of the next spike to spawn past the right edge. It advances by _spawnGap for
        /// each step, including steps where no ground was found.
        /// </summary>
        protected float _spawnMoment = 0f;

        protected bool _isRunning = false;

        /// <summary>
        /// Set by the damager callback and cleared at the start of each run.
        /// </summary>
        protected bool _isVehicleHit = false;
        /// <summary>
        /// Virtual, so a subclass can change what counts as a hit when deciding whether to send the
        /// no-hit notification.
        /// </summary>
        protected virtual bool isVehicleHit { get { return _isVehicleHit; } }

        protected System.Action _onNoHit = null;


        // === Initialization ========================================================================

        public void Init(Transform vehicleTransform, System.Action onNoHit)
        {
            _transform = transform;
            _pool = new ComponentPool<CrowIceSpike>(_poolSize, _prefab, _spawnRoot, null);
            _cameraAnchors = BaseRaceManager.I.camera.anchors;
            _onNoHit = onNoHit;
            _vehicleTransform = vehicleTransform;
            _damagerTransform = _damager.transform;
            // The damager's Init disables its collider until StartInternal enables it.
            _damager.Init(OnVehicleHit);
            _contactFilter = new ContactFilter2D();
            // Surface raycasts only hit the ground layer.
            _contactFilter.SetLayerMask(SmartTagsAndLayers.Layers.Ground.Mask);
        }


        // === Public ================================================================================

        public void Stop()
        {
            // Outside a run this does nothing. During a run it hides the spikes and disables the
            // damager but skips the no-hit callback.
            if (!_isRunning)
                return;

            this.StopCoroutineSafe(ref _runCoroutine);
            StopInternal();
        }


        // === Logic =================================================================================

        protected void Run(float duration)
        {
            _runCoroutine = StartCoroutine(RunCoroutine(duration));
        }

        private System.Collections.IEnumerator RunCoroutine(float duration)
        {
            StartInternal();

            bool isAwaitingDisappearance = false;
            float time = 0f;
            // The loop runs at least once, even when duration is 0. On a hit, the remaining time
            // shrinks to at most _disappearanceOnHitDelay and the timer restarts. Example:
            // duration 3, hit at time 1, delay 0.5 gives min(2, 0.5) = 0.5 more seconds; a hit at
            // 2.8 gives min(0.2, 0.5) = 0.2.
            while (time <= duration)
            {
                SpawnBehindEdge();

                // After a hit the damager is no longer moved, but spawning ahead of the camera
                // continues.
                if (!isAwaitingDisappearance)
                {
                    if (_isVehicleHit)
                    {
                        isAwaitingDisappearance = true;
                        duration = Mathf.Min(duration - time, _disappearanceOnHitDelay);
                        time = 0f;
                    }
                    else
                    {
                        RefreshDamager();
                    }
                }

                time += Time.deltaTime;
                yield return null;
            }

            StopInternal();
            NotifyIfNoHit();
        }

        private void RefreshDamager()
        {
            // If there is no ground under the vehicle, the damager keeps its previous position.
            var vehiclePos = (Vector2)_vehicleTransform.position;
            if (SampleSurface(ref vehiclePos))
            {
                _damagerTransform.position = vehiclePos;
            }
        }

        private void SpawnBehindEdge()
        {
            // Fills in spikes from _spawnMoment up to the right edge plus the offset, with no rise
            // animation. Example: _spawnMoment 10, limit 10.5 and gap 0.2 give spikes at 10, 10.2
            // and 10.4, and _spawnMoment ends at 10.6.
            var pos = (Vector2)_cameraAnchors[WunderCamera.Anchor.TopRight];
            pos.x += _rightSpawnOffset;
            while (pos.x >= _spawnMoment)
            {
                var p = pos;
                p.x = _spawnMoment;
                if (SampleSurface(ref p))
                {
                    _pool.Pop().Spawn(p);
                }
                _spawnMoment += _spawnGap;
            }
        }

        private void SpawnSpikesInView()
        {
            SpawnToEdge(WunderCamera.Anchor.Left, _leftOffset);
            // The left side is filled first. The right side's return value seeds _spawnMoment so
            // that edge spawning continues beyond the initial spikes.
            _spawnMoment = SpawnToEdge(WunderCamera.Anchor.Right, _rightOffset);
        }

        /// <summary>
        /// Places ceil(distance/gap) spikes at half-gap centres from the centre point toward the
        /// edge, each rising after a growing random delay. Points without ground are skipped and
        /// add no delay. Example: centre x 0, edge 1, gap 0.2 gives 5 spikes at 0.1, 0.3, 0.5, 0.7
        /// and 0.9, and returns 0 + 0.2*6 = 1.2. The return value always steps rightward.
        /// </summary>
        private float SpawnToEdge(WunderCamera.Anchor anchor, float edgeOffset)
        {
            var pos = (Vector2)_transform.position;
            pos.x += _centerOffset;

            var edgePos = _cameraAnchors[anchor].x + edgeOffset;

            float directedDistance = edgePos - pos.x;
            float distance = Mathf.Abs(directedDistance);
            float gap = _spawnGap * Mathf.Sign(directedDistance);
            int spikeCount = Mathf.CeilToInt(distance / _spawnGap);

            float delay = 0f;
            for (int i = 0; i < spikeCount; i++)
            {
                var p = pos;
                p.x += (i + 0.5f) * gap;
                if (SampleSurface(ref p))
                {
                    _pool.Pop().Spawn(p, delay);
                    delay += _appearanceDelayRange.Random();
                }
            }
            return pos.x + _spawnGap * (spikeCount + 1);
        }

        private void StartInternal()
        {
            // The hit flag is reset before the damager is enabled so that a previous run's hit
            // cannot carry over.
            _isRunning = true;
            _isVehicleHit = false;
            _damager.state = true;
            SpawnSpikesInView();
        }

        private void StopInternal()
        {
            HideSpikes();
            _damager.state = false;
            _isRunning = false;
        }

        private void HideSpikes()
        {
            // Only spikes currently out of the pool are told to disappear; each one recycles
            // itself once its sinking tween completes.
            var list = _pool.list;
            for (int i = 0, length = list.Count; i < length; i++)
            {
                var s = list[i];
                if (!s.isInPool)
                {
                    s.Disappear();
                }
            }
        }

        private bool SampleSurface(ref Vector2 point)
        {
            // Raycast returns how many hits it wrote into _hits. On success, the point is moved to
            // the first hit.
            if (Physics2D.Raycast(point + kRaycastOriginOffset, kRaycastDirection,
                _contactFilter, _hits, kRaycastDistance) > 0)
            {
                // We only care about first hit
                var hit = _hits[0];
                point = hit.point;
                return true;
            }
            return false;
        }

        private void OnVehicleHit()
        {
            _isVehicleHit = true;
        }

        private void NotifyIfNoHit()
        {
            if (!isVehicleHit)
            {
                _onNoHit.InvokeSafe();
            }
        }
    }
}
