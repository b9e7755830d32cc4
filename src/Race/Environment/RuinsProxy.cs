/*
 * A one-shot placement proxy. On spawn it takes a ruins item from the shared RuinsPool under its
 * own parent and sets it up at the proxy's position with the configured scale, root offset,
 * sorting order and material. It then recycles itself straight away.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
    public class RuinsProxy : EnvironmentItem
    {
        [SerializeField]
        private float _rootOffset;
        [SerializeField]
        private int _sortingOrder;
        [SerializeField]
        private float _uniformScale = 1;
        [SerializeField]
        private Material _material;

        private Transform _root;
        private RuinsPool _pool;

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            _root = transform.parent;
            _pool = RuinsPool.I;
            Debug.Assert(_pool);
        }

        public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
        {
            base.OnSpawn(point, pathGenerator);

            RuinsItem item = _pool.Pop(_root);
            item.Spawn(_transform.position, _uniformScale, _rootOffset, _sortingOrder, _material);

            Recycle();
        }
    }
}
