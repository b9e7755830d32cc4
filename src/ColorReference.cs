/*
 * A reference to a Color that converts implicitly from a constant colour.
 */
using System;
using UnityEngine;

[Serializable]
public class ColorReference : BaseReference<Color, ColorVariable>
{
	public static implicit operator ColorReference(Color value)
	{
		return new ColorReference
		{
			_constant = value
		};
	}
}
