/*
 * Spawns an ashberry quest obstacle. The spawn point is shifted by the preset offset, and a
 * cluster is drawn from a shared pool, which is filled once when the obstacle is instantiated.
 */
using Quests.AshberryInternal;
using UnityEngine;

namespace Quests
{
    public class AshberryQuest : BaseQuestObstacle
    {
        [SerializeField]
        private AshberryPreset _preset;
        [SerializeField]
        private AshberryCluster[] _prefabs;

        private AshberryPool _pool;

        public override QuestName questName => QuestName.WF_Ashberries;

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            InitPool();
        }

        public override void OnSpawn(Vector2 point)
        {
            // The offset is applied before the base spawn, so the obstacle and the popped cluster
            // share the shifted point. The cluster's own generatorOffset is then copied into
            // _generatorOffset.
            point += _preset.offset;
            base.OnSpawn(point);

            AshberryCluster ashberry = _pool.Pop();
            ashberry.OnSpawn(point);
            Recycle();
            _generatorOffset = ashberry.generatorOffset;
        }

        public override void Perform()
        {
            // empty
        }

        private void InitPool()
        {
            Transform parent = transform.parent;
            int count = _prefabs.Length;
            _pool = AshberryPool.I;
            // AshberryPool.I is a single shared pool, so it receives every prefab in _prefabs and
            // this obstacle's parent transform.
            _pool.Init(count, _prefabs, parent);
        }
    }
}
