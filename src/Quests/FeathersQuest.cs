/*
 * Adds a pooled bird cluster at the spawn point, shifted by the preset offset, and then calls
 * Recycle on itself at once. The cluster gets the offset's y as groundOffset, and its
 * generatorOffset is copied into _generatorOffset. The pool also receives the preset. Perform does
 * nothing.
 */
using UnityEngine;
using DALRITRO.Utilities;
using Quests.FeathersInternal;

namespace Quests
{
    public class FeathersQuest : BaseQuestObstacle
    {
        [SerializeField] FeathersPreset _preset = null;
        [SerializeField] BirdCluster[]  _prefabs = null;
        private BirdClusterPool _pool = null;

        public override QuestName questName => QuestName.RM_Feathers;

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            InitPool();
        }

        public override void OnSpawn(Vector2 point)
        {
            var groundOffset = _preset.offset;
            point += groundOffset;

            base.OnSpawn(point);
            var cluster = _pool.Pop();
            // This is assigned before the cluster's OnSpawn call; it is the vertical part of the
            // same offset already added to point.
            cluster.groundOffset = groundOffset.y;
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
            _pool = UnityAutoSingleton<BirdClusterPool, UnityAutoSingleton.MortalAspect>.I;
            _pool.Init(poolSize, _prefabs, parent, _preset);
        }
    }
}
