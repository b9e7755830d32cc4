/*
 * A plain FloatRange converts to this reference implicitly and is stored as its constant value.
 */
using System;

[Serializable]
public class FloatRangeReference : BaseReference<FloatRange, FloatRangeVariable>
{
	public static implicit operator FloatRangeReference(FloatRange value)
	{
		return new FloatRangeReference
		{
			_constant = value
		};
	}
}
