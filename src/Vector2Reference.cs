/*
 * A Vector2 converts implicitly into a reference that stores it as its constant.
 */
using System;
using UnityEngine;

[Serializable]
public class Vector2Reference : BaseReference<Vector2, Vector2Variable>
{
	public static implicit operator Vector2Reference(Vector2 value)
	{
		return new Vector2Reference
		{
			_constant = value
		};
	}
}
