/*
 * A plain float converts to this reference implicitly and is stored as its constant value.
 */
using System;

[Serializable]
public class FloatReference : BaseReference<float, FloatVariable>
{
	public static implicit operator FloatReference(float value)
	{
		return new FloatReference
		{
			_constant = value
		};
	}
}
