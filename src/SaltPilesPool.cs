/*
 * Per-scene singleton holding one random pool of salt piles; only the first Init builds it, so
 * later arguments are ignored.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SaltPilesPool : UnityAutoSingleton<SaltPilesPool, UnityAutoSingleton.MortalAspect>
{
    private RandomComponentPool<SaltPile> _pool;

    public void Init(int size, SaltPile[] prefabs, Transform root)
    {
        if (_pool == null)
        {
            _pool = new RandomComponentPool<SaltPile>(size, prefabs, root);
        }
    }

    public SaltPile Pop()
    {
        return _pool.Pop();
    }
}
