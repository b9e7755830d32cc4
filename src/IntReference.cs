/*
 * Lets a plain int stand for an IntReference holding it as constant.
 */
using System;

[Serializable]
public class IntReference : BaseReference<int, IntVariable>
{
	public static implicit operator IntReference(int value)
	{
		return new IntReference
		{
			_constant = value
		};
	}
}
