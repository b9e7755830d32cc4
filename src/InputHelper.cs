/*
 * Classifies an InputType as a gamepad: Xbox, PlayStation, Generic and Switch count, and every
 * other value does not.
 */
using Rewired;
using UnityEngine;

public static class InputHelper
{
	#region Methods
	public static bool IsGamepad(InputType inputType)
	{
		switch (inputType)
		{
			case InputType.Xbox:
			case InputType.PlayStation:
			case InputType.Generic:
			case InputType.Switch:
				return true;
		}

		return false;
	}
	#endregion
}
