using System;
using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// One kind of surface piece a chunked generator can lay: its prefab, its weight in the random
/// pick and how many copies its pool holds.
/// </summary>
[Serializable]
public class BaseSurfaceSliceConfig<T> : IProbable
	where T : BaseSurfaceSlice<T>
{
	[SerializeField]
	protected T			_prefab;

	[SerializeField]
	protected float		_probability = 1f;

	[SerializeField]
	protected int		_poolSize = 1;

	public T prefab { get { return _prefab; } }

	public int poolSize { get { return _poolSize; } }

	public virtual float probability { get { return _probability; } }
}
