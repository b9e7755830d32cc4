/*
 * Scene singleton wrapping a random pool of billboard prefabs. Init builds the pool only on its
 * first call, isInited reports whether that has happened, and Pop needs the pool to exist.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.BillboardsInternal
{
    public class BillboardsPool : UnityAutoSingleton<BillboardsPool, UnityAutoSingleton.MortalAspect>
    {
        private RandomComponentPool<BillboardsBaseBillboard> _pool = null;

        public bool isInited { get { return _pool != null; } }


        public void Init(int size, BillboardsBaseBillboard[] prefabs, Transform root)
        {
            if (_pool == null)
            {
                _pool = new RandomComponentPool<BillboardsBaseBillboard>(size, prefabs, root);
            }
        }

        public BillboardsBaseBillboard Pop()
        {
            return _pool.Pop();
        }
    }
}
