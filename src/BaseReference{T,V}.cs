/*
 * A serialized reference that gives either its own constant or a variable asset's value, and
 * converts implicitly to T.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public abstract class BaseReference<T, V> : BaseReference where V : BaseVariable<T>
{
	protected BaseReference()
	{
		// New references start as Variable.
		this._type = BaseReference.Type.Variable;
	}

	public T value
	{
		get
		{
			// With no variable assigned, the constant is given whatever the type says; the cast
			// makes this Unity's object null check.
			if (!((Object)this._variable != null))
			{
				return this._constant;
			}
			if (this._type == BaseReference.Type.Variable)
			{
				return this._variable.value;
			}
			return this._constant;
		}
	}

	public static implicit operator T(BaseReference<T, V> reference)
	{
		return reference.value;
	}

	[SerializeField]
	protected T _constant;

	[SerializeField]
	private V _variable;
}
