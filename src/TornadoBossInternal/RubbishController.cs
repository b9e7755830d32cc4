/*
 * Runs the tornado's rubbish attack: each launch picks a rubbish group and shows its silhouette
 * swirling in the funnel, throws it up to the eject point, then drops the matching obstacle onto
 * the track. AttackCoroutine starts one LaunchRubbish coroutine per chosen group, spaced by random
 * delays. Each launch runs two swirl coroutines that write the silhouette's local X and Y every
 * frame, then ThrowRubbish, then SpawnObstacle. SpawnObstacle raises _spawnedCount, and
 * AttackCoroutine waits on that count before clearing _isInProgress. Init must run before Run
 * because Init builds the group instances that launches pick from.
 */
using System.Collections;
using UnityEngine;

using DG.Tweening;

using DALRITRO.Utilities;

using ColorUtility = DALRITRO.Utilities.ColorUtility;
using DelegateUtility = DALRITRO.Utilities.DelegateUtility;

namespace TornadoBossInternal
{
    public class RubbishController : BaseTornadoAttack
    {
        public override AttackType type
        {
            get
            {
                return AttackType.Rubbish;
            }
        }


        private const float TWO_PI = 2 * Mathf.PI;
        private const float HALF_PI = 0.5f * Mathf.PI;

        private const float kMinFade = 0f;
        private const float kMaxFade = 1f;

        [SerializeField] private RubbishGroup[] _rubbishPrefabs;
        [SerializeField] private Transform _silhouetteRoot;
        [SerializeField] private Transform _obstacleRoot;

        [Header("Swirl")]
        [SerializeField] private FloatRange _appearDurationRange = new FloatRange(0.5f, 1f);
        [SerializeField] private FloatRange _swirlDurationRange = new FloatRange(5f, 10f);

        [SerializeField] private FloatRange _swirlRadiusRange = new FloatRange(0.1f, 0.3f);
        [SerializeField] private FloatRange _swirlRadiusFreqRange = new FloatRange(2f, 4f);

        /// <summary>
        /// Speed and radius are read at the same point of their ranges each frame, so a wider swing
        /// comes with the speed from the matching end of this range.
        /// </summary>
        [SerializeField] private FloatRange _swirlHorizontalSpeedRange = new FloatRange(3f, 1f);
        [SerializeField] private float _swirlVerticalSpeed = 1f;

        [Header("Points")]
        [SerializeField] private Transform _bottomPoint;
        [SerializeField] private Transform _topPoint;
        /// <summary>
        /// Limited to 0-0.5 so the random inner bottom never passes the random inner top.
        /// </summary>
        [SerializeField] [Range(0f, 0.5f)] private float _swirlHeightLimitRatio; // (0-0.5)

        [SerializeField] private float _swirlVerticalSlowDownDuration = 0.5f;

        [SerializeField] private Transform _ejectPoint;

        [SerializeField] private float _throwSpeed = 2f; // units / sec

        [SerializeField] private FloatRange _fallDelayRange = new FloatRange(2f, 4f);
        [SerializeField] private FloatRange _fallOffsetNormalRange = new FloatRange(2.8f, 3.2f);
        [SerializeField] private FloatRange _fallOffsetAssistedRange = new FloatRange(3.5f, 3.8f);

        [Header("Queue")]
        [SerializeField] [Tooltip("In assisted mode only min value is used")] private IntRange _launchCountRange = new IntRange(1, 3);
        [SerializeField] private FloatRange _launchDelayRange = new FloatRange(1.5f, 2.5f);

        [SerializeField] private float _obstacleAwaitingNormalDelay = 1f;
        [SerializeField] private float _obstacleAwaitingAssistedDelay = 1f;


        [Header("Throw")]
        [SerializeField] private BaseAudioClipPlayer _throwAudioPlayer;


        private Transform _transform;
        private AssistanceManager _assistanceManager;


        /// <summary>
        /// One instance of each prefab group is made in Init, so a group has one live silhouette
        /// and one live obstacle at a time.
        /// </summary>
        private RubbishGroup[] _rubbish;

        private Coroutine _spawnCoroutine;

        private float _lastAwaitTime;
        /// <summary>
        /// Shared by all running launches, so obstacles from one attack are spaced by at least the
        /// awaiting delay.
        /// </summary>
        private float _lastLaunchTime;

        private bool _isCanceled;
        /// <summary>
        /// Raised by SpawnObstacle and read by AttackCoroutine, which waits until it matches the
        /// number of groups actually launched.
        /// </summary>
        private int _spawnedCount;


        public void Init()
        {
            _transform = transform;
            _assistanceManager = AssistanceManager.I;

            InitRubbish();
        }

        public override void Run()
        {
            int count = AssistanceManager.I.isAssistanceRequired ? _launchCountRange.min : _launchCountRange.Random(true);
            StartCoroutine(AttackCoroutine(count));
        }

        public override void Cancel()
        {
            // Stops further launches; rubbish already in the air still lands, but SpawnObstacle
            // marks it harmless.
            _isCanceled = true;
        }


        private IEnumerator AttackCoroutine(int count)
        {
            _isInProgress = true;
            _isCanceled = false;
            _spawnedCount = 0;


            int realCount = 0;

            // The delay comes only between launches, so with count 3 there are two waits and none
            // after the last.
            for (int i = 0; i < count && !_isCanceled; i++)
            {
                var group = _rubbish.GetItemByProbabilities();

                // realCount counts only groups actually picked: with count 3 and one pick
                // returning null, the attack waits for 2 spawns.
                if (null != group)
                {
                    // Use zeroes the group's probability, and it stays zero until the obstacle's
                    // Recycle calls RubbishGroup.Recycle.
                    group.Use();
                    StartCoroutine(LaunchRubbish(group));
                    realCount++;
                }

                if (i < count - 1)
                {
                    yield return new WaitForSeconds(_launchDelayRange.Random());
                }
            }


            while (_spawnedCount < realCount)
            {
                yield return null;
            }


            _isInProgress = false;
        }

        private IEnumerator LaunchRubbish(RubbishGroup group)
        {
            var obstacle = group.obstacle;
            var silhouette = group.silhouette;


            var swirlHorizontally = StartCoroutine(SwirlRubbishHorizontally(silhouette));
            var swirlVertically = StartCoroutine(SwirlRubbishVertically(silhouette));

            // Fades from the current fade value to full while the swirl is already moving.
            DOTween.To(
                () => silhouette.fade,
                x => silhouette.fade = x,
                kMaxFade,
                _appearDurationRange.Random()
            );

            float swirlDuration = _swirlDurationRange.Random();
            yield return new WaitForSeconds(swirlDuration);


            // The swirl coroutines keep running during the throw and are stopped only after it
            // ends.
            yield return StartCoroutine(ThrowRubbish(silhouette));


            CoroutineUtility.StopCoroutineSafe(this, ref swirlHorizontally);
            CoroutineUtility.StopCoroutineSafe(this, ref swirlVertically);

            // Hides only the silhouette; the group is reset later, when its obstacle is recycled.
            silhouette.Recycle();


            float fallDelay = _fallDelayRange.Random();

            yield return new WaitForSeconds(fallDelay);

            // Each launch overwrites this field, so it holds only the most recent spawn coroutine.
            _spawnCoroutine = StartCoroutine(SpawnObstacle(obstacle));
            yield return _spawnCoroutine;
        }


        private IEnumerator SwirlRubbishHorizontally(RubbishSilhouette silhouette)
        {
            var silhouetteTransform = silhouette.transform;

            float swirlRadiusFreq = _swirlRadiusFreqRange.Random();

            // Random start phases keep several silhouettes from swinging in step.
            float time = Random.Range(0f, TWO_PI);
            float radiusTime = Random.Range(0f, TWO_PI);

            while (true)
            {
                float dTime = Time.deltaTime;
                // Maps the slow radius wave to 0-1 so it can pick both speed and radius from their
                // ranges.
                float radiusNorm = Mathf.Sin(radiusTime) * .5f + .5f;

                float speed = _swirlHorizontalSpeedRange.Lerp(radiusNorm);
                float radius = _swirlRadiusRange.Lerp(radiusNorm);

                // The phase is wrapped to 0-2π before it goes to the silhouette, which uses it for
                // scale and alpha.
                float varTime = Mathf.Repeat(time, TWO_PI);

                float offset = Mathf.Sin(varTime) * radius;

                silhouette.phase = varTime;
                silhouette.speed = speed;

                silhouetteTransform.ReplaceLocalX(offset);

                time += dTime * speed;
                radiusTime += dTime * swirlRadiusFreq;

                yield return null;
            }
        }

        private IEnumerator SwirlRubbishVertically(RubbishSilhouette silhouette)
        {
            var silhouetteTransform = silhouette.transform;


            // Example: bottom 0, top 10, ratio 0.2 gives an inner bottom in 0-2 and an inner top
            // in 8-10.
            float bottomIncrease = Random.Range(0f, _swirlHeightLimitRatio);
            float topIncrease = 1f - Random.Range(0f, _swirlHeightLimitRatio);

            float bottom = _bottomPoint.localPosition.y;
            float top = _topPoint.localPosition.y;


            float innerBottom = Mathf.Lerp(bottom, top, bottomIncrease);
            float innerTop = Mathf.Lerp(bottom, top, topIncrease);

            float innerY;
            float time = Random.Range(0f, TWO_PI);


            // Reads speed from the silhouette each frame, so ThrowRubbish can slow this loop to a
            // stop by lowering verticalSpeed.
            silhouette.verticalSpeed = _swirlVerticalSpeed;
            silhouette.isFlipped = RandomUtility.trueOrFalse;

            while (true)
            {
                float dTime = Time.deltaTime;

                innerY = Mathf.Lerp(innerBottom, innerTop, Mathf.Sin(time) * .5f + .5f);

                silhouetteTransform.ReplaceLocalY(innerY);

                time += dTime * silhouette.verticalSpeed;

                yield return null;
            }
        }


        private IEnumerator ThrowRubbish(RubbishSilhouette silhouette)
        {
            float time = 0f;
            float startSpeed = silhouette.verticalSpeed;

            while (time < _swirlVerticalSlowDownDuration)
            {
                float dTime = Time.deltaTime;

                // slowDownNorm rises from 0 to 1 over the slow-down duration.
                float slowDownNorm = _swirlVerticalSlowDownDuration > 0 ? time / _swirlVerticalSlowDownDuration : 1f;
                // slowDownNorm rises from 0 to 1, so speed starts at startSpeed and falls toward
                // zero. A duration of 0 or less skips this loop.
                silhouette.verticalSpeed = startSpeed * (1f - slowDownNorm);

                time += dTime;

                yield return null;
            }

            // Ensures the vertical swirl is frozen even when the slow-down loop is skipped.
            silhouette.verticalSpeed = 0f;

            _throwAudioPlayer.Play();


            var silhouetteTransform = silhouette.transform;

            float endPosY = _ejectPoint.localPosition.y;
            float startPosY = silhouetteTransform.localPosition.y;
            float length = Mathf.Abs(endPosY - startPosY);


            // Example: a silhouette 4 units below the eject point with a throw speed of 2 takes 2
            // seconds; a speed of 0 or less gives a duration of 0 and no throw motion.
            float duration = _throwSpeed > 0f ? length / _throwSpeed : 0f;

            time = 0f;

            while (time < duration)
            {
                float dTime = Time.deltaTime;

                // A quarter sine eases out: fast at the start, slowing near the eject point.
                float posTime = Mathf.Sin((duration > 0f ? time / duration : 1f) * HALF_PI);
                float posY = Mathf.Lerp(startPosY, endPosY, posTime);

                silhouetteTransform.ReplaceLocalY(posY);

                time += dTime;

                yield return null;
            }
        }


        private IEnumerator SpawnObstacle(RubbishObstacle obstacle)
        {
            bool canSpawn = false;
            Vector2 point = default(Vector2);

            // Chosen once per spawn, while the awaiting delay below is read again on each retry.
            FloatRange offsetRange = _assistanceManager.isAssistanceRequired
                ? _fallOffsetAssistedRange
                : _fallOffsetNormalRange;

            float fallOffset = offsetRange.Random();

            while (!canSpawn)
            {
                float awaitingDelay = _assistanceManager.isAssistanceRequired
                    ? _obstacleAwaitingAssistedDelay
                    : _obstacleAwaitingNormalDelay;

                point = _transform.position;
                // The landing point is a fixed X offset from the tornado's current position, so it
                // follows the tornado while the spawn waits.
                point.x += fallOffset;

                // The spawn needs both a usable surface under the point and enough time since the
                // previous obstacle from any launch.
                canSpawn = SurfaceHelper.Sample(ref point, SurfaceFilter, true);
                canSpawn &= Time.time >= _lastLaunchTime + awaitingDelay;

                if (canSpawn)
                {
                    _lastLaunchTime = Time.time;
                }
                else
                {
                    // A failed check retries every sixth frame: five yields here plus one after.
                    for (int i = 0; i < 5; i++)
                    {
                        yield return null;
                    }

                    yield return null;
                }
            }


            obstacle.OnSpawn(point);

            // Set after OnSpawn so a canceled attack drops its obstacle with the damager already
            // switched off.
            obstacle.isHarmless = _isCanceled;

            _spawnedCount++;
        }


        private void InitRubbish()
        {
            int count = _rubbishPrefabs.Length;
            _rubbish = new RubbishGroup[ count ];

            for (int i = 0; i < count; i++)
            {
                var prefabGroup = _rubbishPrefabs[i];
                var prefabSilhouette = prefabGroup.silhouette;
                var prefabObstacle = prefabGroup.obstacle;

                // Both copies are parented under their own roots; the group constructor
                // initializes and hides them.
                var silhouette = Instantiate(prefabSilhouette, _silhouetteRoot);
                var obstacle = Instantiate(prefabObstacle, _obstacleRoot);

                var group = new RubbishGroup(silhouette, obstacle, prefabGroup.probability);

                _rubbish[i] = group;
            }
        }


        /// <summary>
        /// Maps surface types to spawn results: ObstacleZone gives Drop, Ground gives Ok, and null
        /// or any other type gives Skip.
        /// </summary>
        private static SurfaceHelper.SurfaceSpawnType SurfaceFilter(BaseSurface surface)
        {
            var spawnType = SurfaceHelper.SurfaceSpawnType.Skip;

            if (null != surface)
            {
                switch (surface.type)
                {
                    case SurfaceType.ObstacleZone:
                        spawnType = SurfaceHelper.SurfaceSpawnType.Drop;
                        break;
                    case SurfaceType.Ground:
                        spawnType = SurfaceHelper.SurfaceSpawnType.Ok;
                        break;
                }
            }

            return spawnType;
        }
    }
}
