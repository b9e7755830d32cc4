/*
 * An environment proxy that lays a row of pooled weeds once spawned. It steps along x by one gap
 * and places a weed wherever the path generator's deep sample succeeds, each only after the world
 * builder's moment is at least one unit past that x. Placed weeds are tracked in a list, so
 * pushing the proxy stops the row and returns every weed to the pool. The row does not recycle the
 * proxy itself; Hide recycles it once it lies past the given moment.
 */
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
    public class RoadWeedsProxy : EnvironmentItem, IHideableEnvironmentItem
    {
        [SerializeField]
        private RoadWeedsPreset _preset;

        private const float kHideOffset = 0.5f;

        private WorldBuilder _worldBuilder;
        private Coroutine _spawnCoroutine;
        private ComponentPool<RoadWeed> _pool;
        private List<RoadWeed> _weeds;

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            _worldBuilder = BaseRaceManager.I.worldBuilder;
            HideableHelper<IHideableEnvironmentItem>.Register(this);
            InitPool();
        }
        public override void OnPush()
        {
            base.OnPush();

            CoroutineUtility.StopCoroutineSafe(this, ref _spawnCoroutine);

            CleanWeeds();
        }

        public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
        {
            base.OnSpawn(point, pathGenerator);

            _spawnCoroutine = StartCoroutine(SpawnRealWeedsCoroutine(point, pathGenerator));
        }
        public void Hide(float fromMoment)
        {
            if (!isInPool && (_transform.position.x > fromMoment + kHideOffset))
            {
                Recycle();
            }
        }

        private System.Collections.IEnumerator SpawnRealWeedsCoroutine(Vector3 startPoint, BasePathGenerator pathGenerator)
        {
            Vector2 point = startPoint;
            // Read once, so every weed in this row is spaced by the same gap.
            float gap = _preset.gap;
            int count = _preset.count;

            for (int i = 0; i < count; i++)
            {
                while (point.x > _worldBuilder.moment - 1)
                {
                    yield return null;
                }

                if (pathGenerator.SampleDeep(ref point, true))
                {
                    RoadWeed weed = _pool.Pop();
                    weed.Spawn(point);
                    _weeds.Add(weed);
                }

                point.x += gap;
            }
        }

        private void CleanWeeds()
        {
            for (int i = 0, n = _weeds.Count; i < n; i++)
            {
                _weeds[i].PushToPool();
            }
            // Cleared after the loop so the pushed weeds are not pushed again on the next OnPush.
            _weeds.ClearIfNotEmpty();
        }
        private void InitPool()
        {
            int size = _preset.countRange.max;
            RoadWeed prefab = _preset.prefab;

            // Weeds are created under this proxy's own transform, and the list capacity matches
            // the pool size.
            _pool = new ComponentPool<RoadWeed>(size, prefab, transform);
            _weeds = new List<RoadWeed>(size);
        }
    }
}
