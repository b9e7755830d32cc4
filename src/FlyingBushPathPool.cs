/*
 * Scene-wide singleton holding one shared random pool of FlyingBushPath instances. Only the first
 * Init builds the pool, so later sizes and prefabs are ignored, and Pop needs a prior Init.
 */
using DALRITRO.Utilities;
using UnityEngine;
using Quests.FlyingBushInternal;

public class FlyingBushPathPool : UnityAutoSingleton<FlyingBushPathPool, UnityAutoSingleton.MortalAspect>
{
  private RandomComponentPool<FlyingBushPath> _pool;

  public void Init(int size, FlyingBushPath[] prefabs, Transform root)
  {
    if (_pool == null)
      _pool = new RandomComponentPool<FlyingBushPath>(size, prefabs, root);
  }

  public FlyingBushPath Pop()
  {
    return _pool.Pop();
  }
}
