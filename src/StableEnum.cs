using System;
using UnityEngine;

/// <summary>
/// Serializable enum wrapper that stores the value by its name, so reordering or inserting enum
/// members does not change what saved data and assets refer to.
/// </summary>
[Serializable]
public class StableEnum<T> : ISerializationCallbackReceiver where T : struct, Enum
{
	[SerializeField]
	private string _name;

	protected T _value;

	public T value
	{
		get { return this._value; }
		set { this._value = value; }
	}

	public static T Convert(StableEnum<T> stableEnum)
	{
		return stableEnum._value;
	}

	public static implicit operator T(StableEnum<T> stableEnum)
	{
		return stableEnum._value;
	}

	public void OnBeforeSerialize()
	{
		this._name = this._value.ToString();
	}

	/// <summary>
	/// A name that no longer exists in the enum leaves the default value.
	/// </summary>
	public void OnAfterDeserialize()
	{
		T parsed;
		this._value = Enum.TryParse(this._name, out parsed) ? parsed : default(T);
	}

}
