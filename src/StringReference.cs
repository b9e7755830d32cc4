/*
 * A plain string converts implicitly to a reference that holds it as _constant.
 */
using System;

[Serializable]
public class StringReference : BaseReference<string, StringVariable>
{
	public static implicit operator StringReference(string value)
	{
		return new StringReference
		{
			_constant = value
		};
	}
}
