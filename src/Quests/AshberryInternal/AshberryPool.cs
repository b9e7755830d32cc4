/*
 * Scene singleton holding a random pool of berry cluster obstacles. Init builds the pool only on
 * its first call and must run before Pop, which casts the pooled obstacle back to AshberryCluster.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.AshberryInternal
{
	public class AshberryPool : UnityAutoSingleton<AshberryPool, UnityAutoSingleton.MortalAspect>
	{
		private RandomComponentPool<BaseObstacle> _pool = null;


		public void Init(int size, AshberryCluster[] prefabs, Transform root)
        {
            if (null == _pool)
            {
                _pool = new RandomComponentPool<BaseObstacle>(size, prefabs, root);
            }
        }
        
        public AshberryCluster Pop()
		{
			return (AshberryCluster)_pool.Pop();
		}
  	}
}
