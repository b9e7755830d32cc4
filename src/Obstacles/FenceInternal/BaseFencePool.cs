/*
 * Generic self-created singleton holding one random-prefab component pool, shared by every builder
 * of that element type. Init creates the pool only on its first call, so later arguments are
 * ignored. isInited lets callers check this beforehand, and list is null until then.
 */
using System.Collections.Generic;

using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.FenceInternal
{

public abstract class BaseFencePool<P, T> : UnityAutoSingleton<P, UnityAutoSingleton.MortalAspect> where P : BaseFencePool<P, T> where T : Poolable<T> 
{
	#region Fields
	private RandomComponentRootPool<T> _pool = null;
	#endregion


	#region Body
	public bool isInited
	{
		get { return _pool != null; }
	}
	
	public List<T> list
	{
		get { return _pool == null ? null : _pool.list; }
	}
	#endregion


	#region Methods
    public void Init(int size, T[] prefabs, Transform root)
    {
        if (_pool == null)
            _pool = new RandomComponentRootPool<T>(size, prefabs, root);
    }

    public T Pop(Transform parent)
    {
        return _pool.Pop(parent, 0);
    }

	public bool Pop(out T poolable, Transform parent)
	{
		return _pool.Pop(out poolable, parent, 0);
	}
	#endregion
}

}
