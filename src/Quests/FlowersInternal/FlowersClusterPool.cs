using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.FlowersInternal
{
  /// <summary>
  /// Scene-lifetime singleton wrapping one random component pool of flower clusters; the pool is
  /// created on the first Init only, list is null before that, and Pop hands the call to the pool.
  /// </summary>
  public class FlowersClusterPool : UnityAutoSingleton<FlowersClusterPool, UnityAutoSingleton.MortalAspect>
  {
    private RandomComponentPool<FlowersCluster> _pool = null;

    public List<FlowersCluster> list { get { return _pool != null ? _pool.list : null; } }

    public void Init(int size, FlowersCluster[] prefabs, Transform root)
    {
      if (_pool == null)
      {
        _pool = new RandomComponentPool<FlowersCluster>(size, prefabs, root);
      }
    }

    public FlowersCluster Pop()
    {
      return _pool.Pop();
    }
  }
}
