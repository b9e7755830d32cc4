using System;

/// <summary>
/// Serializable wrapper so the car name can be stored in assets and save data; it converts
/// implicitly from the plain enum.
/// </summary>
[Serializable]
public class CarNameStableEnum : StableEnum<CarName>
{
	public static implicit operator CarNameStableEnum(CarName value)
	{
		return new CarNameStableEnum() { _value = value };
	}
}
