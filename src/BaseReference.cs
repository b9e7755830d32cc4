/*
 * Non-generic base of serialized references that hold either a constant or a variable. The name
 * constants match the serialized fields here and in BaseReference<T,V>, so code can find those
 * fields by name.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class BaseReference
{
	public BaseReference.Type type
	{
		get
		{
			return this._type;
		}
	}

	public const string kTypeFieldName = "_type";

	public const string kConstantFieldName = "_constant";

	public const string kVariableFieldName = "_variable";

	[SerializeField]
	protected BaseReference.Type _type;

	public enum Type
	{
		Constant,
		Variable
	}
}
