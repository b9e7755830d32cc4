/*
 * Adds a pooled dew cluster at the spawn point, shifted by the preset offset, and then calls
 * Recycle on itself at once. The cluster's generatorOffset is copied into _generatorOffset.
 * Perform does nothing.
 */
using UnityEngine;
using DALRITRO.Utilities;
using Quests.DewInternal;

namespace Quests
{
    public class DewQuest : BaseQuestObstacle
    {
        [SerializeField] DewPreset _preset = null;
        [SerializeField] DewCluster[] _prefabs = null;
        private DewClusterPool _pool = null;

        public override QuestName questName => QuestName.ST_Dew;

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            InitPool();
        }

        public override void OnSpawn(Vector2 point)
        {
            // The offset is added before base.OnSpawn, so the base and the cluster both receive
            // the same shifted point.
            point += _preset.offset;

            base.OnSpawn(point);
            var cluster = _pool.Pop();
            cluster.OnSpawn(point);
            Recycle();
            _generatorOffset = cluster.generatorOffset;
        }

        public override void Perform()
        {}

        private void InitPool()
        {
            var parent = transform.parent;
            var poolSize = _prefabs.Length;
            // The pool is a shared singleton that holds one slot per prefab and uses this object's
            // parent.
            _pool = UnityAutoSingleton<DewClusterPool, UnityAutoSingleton.MortalAspect>.I;
            _pool.Init(poolSize, _prefabs, parent);
        }
    }
}
