/*
 * Quest obstacle that lays a row of pooled volcanoes along the surface on spawn and returns them
 * to the pool on push. When any volcano performs, all volcanoes become unavailable, one at or past
 * an index offset ejects, and the pass state becomes Failure. Collected ejecta then add quest
 * steps and mark the obstacle passed. Perform itself does nothing, since progress comes through
 * the volcano callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

using Quests.VolcanoesInternal;
using DALRITRO.Utilities;

namespace Quests
{
    public class VolcanoesQuest : BaseQuestObstacle
    {
        public override QuestName questName { get { return QuestName.KC_Spices; } }

        //Editor
        #region Editor Fields

        [SerializeField]
        private VolcanoesPreset _preset;

        #endregion

        //Private
        #region Private Fields

        private GameObject _gameObject;

        private Transform _passTriggerTransform;
        private Transform _recyclerSlaveTransform;

        private VolcanoPool _pool;

        /// <summary>
        /// Holds the volcanoes of the current spawn in build order; it is cleared on push and
        /// refilled on spawn.
        /// </summary>
        private List<Volcano> _volcanoes;

        private BasePathGenerator _surfacePathGenerator;

        #endregion

        #region Methods

        #region Obstacle

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            _gameObject = gameObject;

            _passTriggerTransform = _passTrigger.transform;
            _recyclerSlaveTransform = _recyclerSlave.transform;

            _surfacePathGenerator = BaseRaceManager.I.worldBuilder.surfacePathGenerator;
            _volcanoes = new List<Volcano>(_preset.maxCount);

            InitPool();
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);

            _gameObject.SetActive(true);

            BuildVolcanoes(point);
        }

        public override void OnPush()
        {
            base.OnPush();

            _gameObject.SetActive(false);

            RecycleVolcanoes();
        }

        public override void Perform() { }

        #endregion

        #region Volcanoes

        private void BuildVolcanoes(Vector2 startPoint)
        {
            Vector2 point = startPoint;

            // The first volcano sits at the start point raised by offset.y. Each later one moves
            // by offset.x, is resampled onto the surface, then raised. Example: with start (0, 0)
            // and offset (4, 1), the first is at (0, 1); the next is at x 4, and if sampling gives
            // y 2 it sits at (4, 3).
            for (int i = 0, iLen = _preset.count; i < iLen; i++)
            {
                var offset = _preset.offset;
                var volcano = _pool.Pop();

                //Gentle x-offset
                if (i > 0)
                {
                    point.x += offset.x;
                    _surfacePathGenerator.SampleDeep(ref point);
                    point.y += offset.y;
                }
                else
                {
                    point.y += offset.y;
                }

                volcano.Spawn(point, i, OnVolcanoPerform, OnEjectaCollect);

                _volcanoes.Add(volcano);
            }

            // The pass trigger and recycler go to the last volcano's point, or stay at the start
            // point when the count is zero.
            _passTriggerTransform.position = point;
            _recyclerSlaveTransform.position = point;
        }

        private void RecycleVolcanoes()
        {
            for (int i = 0, iLen = _volcanoes.Count; i < iLen; i++)
            {
                _volcanoes[i].PushToPool();
            }

            _volcanoes.ClearIfNotEmpty();
        }

        #endregion

        #region Callbacks

        private void OnVolcanoPerform(int inIndex)
        {
            var volcanoCount = _volcanoes.Count;
            // Clamped so the ejection range stays inside the list. Example: with 5 volcanoes and
            // offset 2, index 1 gives 3, so volcano 3 or 4 ejects; index 4 gives 4, so it ejects
            // itself.
            var safeIndex = Mathf.Min(inIndex + _preset.volcanoEjectionOffset, volcanoCount - 1);

            for (int i = 0; i < volcanoCount; i++)
            {
                _volcanoes[i].isAvailable = false;
            }

            int ejectionIndex = Random.Range(safeIndex, volcanoCount);

            _volcanoes[ejectionIndex].Eject();

            _passState = QuestObstaclePassState.Failure;
        }

        private void OnEjectaCollect(int count)
        {
            QuestManager.I.IncreaseDoneStepsCount(questName, count);

            // _passState is Failure after any volcano performed, so collected ejecta then mark the
            // obstacle passed.
            if (QuestObstaclePassState.Ignored != _passState)
            {
                MarkPassed();
            }
        }

        #endregion

        #region Pool

        private void InitPool()
        {
            var parent = _transform.parent;
            var prefabs = _preset.prefabs;
            // The pool holds at least one slot per prefab.
            var poolSize = Mathf.Max(prefabs.Length, _preset.poolSize);

            prefabs.Shuffle();

            _pool = VolcanoPool.I;
            _pool.Init(poolSize, prefabs, parent);
        }

        #endregion

        #endregion
    }
}
