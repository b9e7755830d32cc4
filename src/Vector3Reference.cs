/*
 * A Vector3 converts implicitly into a reference that stores it as its constant.
 */
using System;
using UnityEngine;

[Serializable]
public class Vector3Reference : BaseReference<Vector3, Vector3Variable>
{
	public static implicit operator Vector3Reference(Vector3 value)
	{
		return new Vector3Reference
		{
			_constant = value
		};
	}
}
