/*
 * Semi-singleton that owns a pool of KeleStreet instances built from a single prefab and pops one
 * each time the street property is read. The pool is created in InitInternal, and the guard in
 * InitPools keeps a repeated call from replacing an existing pool.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace Kele
{
    public class KeleStreetManager : UnitySemiSingleton<KeleStreetManager>
    {
        [SerializeField]
        private int _streetPoolSize = 20;
        [SerializeField]
        private KeleStreet _streetPrefab;
        [SerializeField]
        private Transform _root;

        private RandomComponentPool<KeleStreet> _streetPool;

        public KeleStreet street
        { get { return _streetPool.Pop(); } }

        protected override void InitInternal()
        {
            base.InitInternal();
            InitPools();
        }

        void InitPools()
        {
            if (!_streetPool)
            {
                var list = new KeleStreet[] { _streetPrefab };
                _streetPool = new RandomComponentPool<KeleStreet>(_streetPoolSize, list, _root);
            }
        }
    }
}
