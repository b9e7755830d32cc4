/*
 * An environment proxy that, once spawned, lays a row of pooled skull props along x, starting at
 * the spawn point. Each skull waits until the world builder's moment is at least one unit past its
 * x. A skull is placed only where surface sampling hits, the surface is land and the point is at
 * or above the preset's minimum height. The coroutine recycles the proxy when the row ends. OnPush
 * stops the coroutine, and Hide recycles the proxy early once it lies past the given moment.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
    public class RoadSkullsProxy : EnvironmentItem, IHideableEnvironmentItem
    {
        [SerializeField]
        private RoadSkullsProxyPreset _preset;

        private const float kHideOffset = 0.5f;
        private static readonly Vector3 kForward = Vector3.forward;

        private RandomComponentPool<RoadSkulls> _pool;
        private WorldBuilder _worldBuilder;
        private Coroutine _spawnCoroutine;

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            InitPool();
            _worldBuilder = BaseRaceManager.I.worldBuilder;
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

            _spawnCoroutine = StartCoroutine(SpawnRealSkullsCoroutine(point));
        }
        public void Hide(float fromMoment)
        {
            if (!isInPool && (_transform.position.x > fromMoment + kHideOffset))
            {
                Recycle();
            }
        }

        private System.Collections.IEnumerator SpawnRealSkullsCoroutine(Vector3 startPoint)
        {
            Vector2 point = startPoint;
            int count = _preset.rowSizeRange.Random();

            for (int i = 0; i < count; i++)
            {
                // Waits while this x is ahead of moment minus 1. With moment 20, a skull at x 19.5
                // keeps waiting and one at 18.8 proceeds.
                while (point.x > _worldBuilder.moment - 1)
                {
                    yield return null;
                }

                RaycastHit2D hit;
                // All three tests must pass. A null surface or any type other than Land fails
                // IsSpawnable. In every case point.x still advances by a freshly drawn gap below.
                if (SurfaceHelper.Sample(ref point, out hit) && IsSpawnable(BaseSurface.Get(hit.collider)) &&
                    (point.y >= _preset.minHeight))
                {
                    RoadSkulls roadSkulls = _pool.Pop();
                    if (roadSkulls)
                    {
                        float angle = _preset.angleRange.Random();
                        int order = _preset.order;
                        Vector3 spawnPoint = point;
                        Quaternion rotation = Quaternion.AngleAxis(angle, kForward);

                        roadSkulls.OnSpawn(spawnPoint, rotation, order);
                    }
                }

                point.x += _preset.gapRange.Random();
            }

            Recycle();
        }

        private static bool IsSpawnable(BaseSurface surface)
        {
            bool result = false;
            if (null != surface)
            {
                SurfaceType type = surface.type;

                switch (type)
                {
                    case SurfaceType.Land:
                        result = true;
                        break;
                }
            }
            return result;
        }

        private void InitPool()
        {
            if (_pool == null)
            {
                RoadSkulls[] prefabs = _preset.prefabs;
                int minSize = _preset.minPoolSize;
                // Makes the pool large enough for every prefab, the longest row and the configured
                // minimum. For example, 3 prefabs, a row max of 10 and a minimum of 10 give 10.
                int poolSize = Mathf.Max(prefabs.Length, _preset.rowSizeRange.max, minSize);
                Transform root = transform.parent;

                prefabs.Shuffle();
                _pool = new RandomComponentPool<RoadSkulls>(poolSize, prefabs, root);
            }
        }
    }
}
