/*
 * A scene-level pool of ruins items built from a single prefab. InitInternal creates the pool, and
 * Pop hands out an item for the given parent.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
    public class RuinsPool : UnitySemiSingleton<RuinsPool>
    {
        [SerializeField]
        private RuinsItem _prefab;
        [SerializeField]
        private int _count = 25;

        private RandomComponentRootPool<RuinsItem> _pool;

        protected override void InitInternal()
        {
            base.InitInternal();

            InitPool();
        }

        public RuinsItem Pop(Transform parent)
        {
            return _pool.Pop(parent);
        }

        private void InitPool()
        {
            RuinsItem[] prefabs = new RuinsItem[] { _prefab };
            // Guarantees at least one slot, so a count of 0 or -3 still yields a pool of size 1.
            int size = Mathf.Max(1, _count);

            _pool = new RandomComponentRootPool<RuinsItem>(size, prefabs, transform);
        }
    }
}
