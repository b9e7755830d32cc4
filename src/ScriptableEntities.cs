/*
 * Base configs for randomly chosen generatable items. Each exposes an id, a probability and the
 * item it generates, and pooled variants add a recommended pool size. The generic list types only
 * narrow CustomPropertyArray to matching config types.
 */
using System;
using UnityEngine;

using DALRITRO.Utilities;


public abstract class BaseProbableConfig: IProbable
{
	/// <summary>
	/// Serialized field names held as strings; kPoolSizePropName equals the name of the _poolSize
	/// field below.
	/// </summary>
	public const string kProbabilityPropName = "_probability";

	public const string kPoolSizePropName = "_poolSize";


	public const float kDefaultProbability = 1;

	public const int kDefaultPoolSize = 1;


	public int id { get; set; }


	public abstract float probability { get; }


	/// <summary>
	/// Lets a config be tested as a condition; it is true for any non-null reference.
	/// </summary>
	public static implicit operator bool(BaseProbableConfig self)
	{
		return self != null;
	}
}


public abstract class BaseGeneratableConfig<T>: BaseProbableConfig
{
	public abstract T generatable { get; }
}


[Serializable]
public abstract class BaseGeneratableConfigList<T, C>: CustomPropertyArray<C> where C: BaseGeneratableConfig<T>
{}


public abstract class BasePoolableGeneratableConfig<T>: BaseGeneratableConfig<T>, IProbable where T: Poolable<T>
{
	[SerializeField, Tooltip("Recommended min size")]
	protected int _poolSize = 1;


	public int poolSize { get { return _poolSize; } }
}


[Serializable]
public abstract class BasePoolableGeneratableConfigList<T, C>: BaseGeneratableConfigList<T, C> where T: Poolable<T>
	where C: BasePoolableGeneratableConfig<T>
{}


public abstract class BasePoolRecyclableGeneratableConfig<T>: BasePoolableGeneratableConfig<T> where T: PoolRecyclable<T>
{}


[Serializable]
public abstract class BasePoolRecyclableGeneratableConfigList<T,C>: BasePoolableGeneratableConfigList<T, C>
	where T: PoolRecyclable<T> where C: BasePoolRecyclableGeneratableConfig<T>
{}
