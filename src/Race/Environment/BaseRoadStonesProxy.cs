/*
 * Base for an environment proxy that, once spawned, lays a row of pooled road stones at intervals
 * along x. Each stone is placed only after the subclass's moment has reached its x and the
 * subclass's surface sampling succeeds. OnSpawn starts the row coroutine and OnPush stops it. The
 * row recycles the proxy when it finishes, and Hide recycles it early once it lies past the given
 * moment. Subclasses supply the moment threshold, a gap multiplier and the surface test.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
    public abstract class BaseRoadStonesProxy : EnvironmentItem, IHideableEnvironmentItem
    {
        [SerializeField]
        private RoadStonesPreset _preset;

        private const float kHideOffset = 0.5f;
        private static readonly Vector3 kForward = Vector3.forward;

        private ComponentPool<RoadStone> _pool;
        private Coroutine _spawnCoroutine;

        protected abstract float moment { get; }
        protected abstract float gapFactor { get; }

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            InitPool();
            HideableHelper<IHideableEnvironmentItem>.Register(this);
        }
        public override void OnPush()
        {
            base.OnPush();

            CoroutineUtility.StopCoroutineSafe(this, ref _spawnCoroutine);
        }

        public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
        {
            base.OnSpawn(point, pathGenerator);

            _spawnCoroutine = StartCoroutine(SpawnRealStonesCoroutine(_transform.position, pathGenerator));
        }
        public void Hide(float fromMoment)
        {
            if (!isInPool && (_transform.position.x > fromMoment + kHideOffset))
            {
                Recycle();
            }
        }

        protected abstract bool SampleSurface(ref Vector2 point, BasePathGenerator pathGenerator);

        private System.Collections.IEnumerator SpawnRealStonesCoroutine(Vector3 startPoint, BasePathGenerator pathGenerator)
        {
            Vector2 point = startPoint;
            int count = _preset.rowSize;
            float gapFactor = this.gapFactor;

            for (int i = 0; i < count; i++)
            {
                // Yields one frame at a time until the moment reaches this stone's x, so stones
                // appear one by one as the moment advances.
                while (point.x > moment)
                {
                    yield return null;
                }

                if (SampleSurface(ref point, pathGenerator))
                {
                    RoadStone roadStone = _pool.Pop();
                    if (roadStone)
                    {
                        // Gives 0, 1, 0, 1 along the row, so neighbouring stones get sorting
                        // orders one apart.
                        int odd = i % 2;
                        float angle = _preset.angle;
                        Sprite sprite = _preset.sprite;
                        Quaternion rotation = Quaternion.AngleAxis(angle, kForward);
                        roadStone.OnSpawn(point, rotation, sprite, odd);
                    }
                }


                // Advances even when sampling fails, so a miss leaves a hole in the row. The gap
                // is redrawn on every step, for example 1.2 and then 0.7, scaled by the subclass
                // factor.
                point.x += _preset.gap * gapFactor;
            }

            Recycle();
        }

        private void InitPool()
        {
            if (_pool == null)
            {
                int poolSize = _preset.rowSizeRange.max;
                // The pool lives under the proxy's parent, so stones are siblings of the proxy
                // rather than its children.
                Transform root = transform.parent;
                RoadStone prefab = _preset.prefab;

                _pool = new ComponentPool<RoadStone>(poolSize, prefab, root);
            }
        }
    }
}
