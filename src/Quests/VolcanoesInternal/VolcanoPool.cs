/*
 * A singleton that wraps one random component pool of volcanoes. Init builds the pool on its first
 * call only, and Pop takes instances from it.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.VolcanoesInternal {
  public class VolcanoPool : UnityAutoSingleton<VolcanoPool, UnityAutoSingleton.MortalAspect> {
    RandomComponentPool<Volcano> _pool;

    public bool isInited => _pool != null;

    public void Init(int size, Volcano[] prefabs, Transform root) {
      // Later calls are ignored, so the size, prefabs and root from the first call are kept.
      if (_pool == null) {
        _pool = new RandomComponentPool<Volcano>(size, prefabs, root);
      }
    }

    /// <summary>
    /// Precondition: Init must have been called, because _pool is null until then; isInited reports
    /// this.
    /// </summary>
    public Volcano Pop() {
      return _pool.Pop();
    }
  }
}
