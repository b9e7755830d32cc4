/*
 * Generic config bases pair a serialized distance with the object to generate. The list bases hold
 * such configs in a CustomPropertyArray. The Poolable, Recyclable and PoolRecyclable variants add
 * nothing but type constraints, so each list only accepts configs whose generated type satisfies
 * the same constraint.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BaseDistanceGeneratableConfig<T>
{
    [SerializeField] protected float _distance = 0f;

    /// <summary>
    /// Virtual, so a subclass can supply a distance other than the serialized one, which defaults
    /// to 0.
    /// </summary>
    public virtual float distance => _distance;

    public abstract T generatable { get; }
}

public abstract class BasePoolableDistanceGeneratableConfig<T> : BaseDistanceGeneratableConfig<T>
where T : Poolable<T>
{
}

public abstract class BaseRecyclableDistanceGeneratableConfig<T> : BaseDistanceGeneratableConfig<T>
where T : IRecyclable
{
}

public abstract class BasePoolRecyclableDistanceGeneratableConfig<T> : BaseDistanceGeneratableConfig<T>
where T : PoolRecyclable<T>
{
}

[Serializable]
public abstract class BaseDistanceGeneratableConfigList<T, C> : CustomPropertyArray<C>
where C : BaseDistanceGeneratableConfig<T>
{
}

[Serializable]
public abstract class BasePoolableDistanceGeneratableConfigList<T, C> : BaseDistanceGeneratableConfigList<T, C>
where T : Poolable<T>
where C : BasePoolableDistanceGeneratableConfig<T>
{
}

[Serializable]
public abstract class BaseRecyclableDistanceGeneratableConfigList<T, C> : BaseDistanceGeneratableConfigList<T, C>
where T : IRecyclable
where C : BaseRecyclableDistanceGeneratableConfig<T>
{
}

[Serializable]
public abstract class BasePoolRecyclableDistanceGeneratableConfigList<T, C> : BaseDistanceGeneratableConfigList<T, C>
where T : PoolRecyclable<T>
where C : BasePoolRecyclableDistanceGeneratableConfig<T>
{
}
