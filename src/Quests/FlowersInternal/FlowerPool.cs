using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.FlowersInternal
{
  /// <summary>
  /// A scene-lifetime singleton holding one pool per flower prefab and handing out flowers
  /// round-robin across those pools, so successive pops cycle through the prefabs in a shuffled
  /// order. Init builds the pools once; list gathers every pool's flowers.
  /// </summary>
  public class FlowerPool : UnityAutoSingleton<FlowerPool, UnityAutoSingleton.MortalAspect>
  {
    private ComponentRootPool<Flower>[] _pools = null;
    private int _index = 0;
    private bool _arePoolsInited = false;

    public List<Flower> list
    {
      get
      {
        // Returns null before Init; afterwards a new list, presized to the total, with each pool's
        // flowers in shuffled pool order.
        if (_arePoolsInited)
        {
          int totalCount = 0;

          foreach (ComponentRootPool<Flower> pool in _pools)
          {
            totalCount += pool.list.Count;
          }

          List<Flower> list = new List<Flower>(totalCount);

          foreach (ComponentRootPool<Flower> pool in _pools)
          {
            list.AddRange(pool.list);
          }

          return list;
        }

        return null;
      }
    }

    public void Init(int size, Flower[] prefabs, Transform root)
    {
      // Later Init calls are ignored, including their size, prefabs and root.
      if (_arePoolsInited)
      {
        return;
      }

      _arePoolsInited = true;
      int poolsCount = prefabs.Length;
      _pools = new ComponentRootPool<Flower>[poolsCount];

      for (int i = 0; i < poolsCount; i++)
      {
        Flower prefab = prefabs[i];
        ComponentRootPool<Flower> pool = new ComponentRootPool<Flower>(size, prefab, root);
        _pools[i] = pool;
      }

      // Shuffling sets the cycle order; e.g. prefabs A, B, C shuffled to B, C, A make pops return
      // B, C, A, B and so on.
      IListUtility.Shuffle(_pools);
    }

    public Flower Pop(Transform root)
    {
      Flower flower = _pools[_index].Pop(root);
      _index = (_index + 1) % _pools.Length;
      return flower;
    }
  }
}
