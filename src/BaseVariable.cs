/*
 * Asset holding a value of T. After each deserialization the serialized _value is copied into the
 * runtime value field. OnBeforeSerialize does nothing, so changes made to value at runtime are not
 * written back to _value.
 */
using System;
using UnityEngine;

public abstract class BaseVariable<T> : ScriptableObject, ISerializationCallbackReceiver
{
	public static explicit operator bool(BaseVariable<T> variable)
	{
		// True only when the variable is not null.
		return variable != null;
	}

	public static implicit operator T(BaseVariable<T> variable)
	{
		return variable.value;
	}

	public void OnAfterDeserialize()
	{
		this.value = this._value;
	}

	public void OnBeforeSerialize()
	{
	}

	[SerializeField]
	private T _value;

	[NonSerialized]
	public T value;
}
