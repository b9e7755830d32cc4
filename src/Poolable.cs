using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// Component kept in a pool: the pool sets pool and isInPool and calls the hooks.
/// </summary>
public abstract class Poolable<T> : MonoBehaviour, IPoolable<T> where T : Poolable<T>
{
	public IPool<T> pool { get; set; }

	public bool isInPool { get; set; }

	public virtual void OnInstantiate()
	{
	}

	public virtual void OnPush()
	{
	}

	public virtual void OnPop()
	{
	}

	/// <summary>
	/// Hands this instance back to its pool; without a pool nothing happens.
	/// </summary>
	public virtual void PushToPool()
	{
		if (this.pool != null)
		{
			this.pool.Push((T)this);
		}
	}
}
