/*
 * Singleton holding one random pool of environment items. Init builds the pool only on its first
 * call and ignores any later arguments. Pop before Init finds no pool to pop from; otherwise it
 * returns the popped item cast to Mesa.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class MesaPool : UnityAutoSingleton<MesaPool, UnityAutoSingleton.MortalAspect>
{
	private RandomComponentRootPool<EnvironmentItem>		_pool;

	public bool				isInited
	{
		get
		{
			return _pool != null;
		}
	}

	public void				Init(int size, Mesa[] prefabs, Transform root)
	{
		if (_pool == null)
		{
			_pool = new RandomComponentRootPool<EnvironmentItem>(size, prefabs, root);
		}
	}

	public Mesa				Pop(Transform parent)
	{
		return _pool.Pop(parent) as Mesa;
	}
}
