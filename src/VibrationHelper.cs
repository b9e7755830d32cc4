/*
 * Passes a vibration preset's per-motor levels and durations to the input manager's call that
 * vibrates all assigned devices. The suppress flag is passed through unchanged.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using DALRITRO.Utilities;

public static class VibrationHelper
{
	public static void Vibrate(BaseVibrationPreset preset, bool suppress = true)
	{
		var leftMotor = preset.leftLevel;
		var rightMotor = preset.rightLevel;
		var leftTime = preset.leftDuration;
		var rightTime = preset.rightDuration;

		UnityAutoSingleton<InputManager, UnityAutoSingleton.ImmortalAspect, InputManager.ResourceAspect>.I.VibrateAllAssigned(leftMotor, leftTime,  rightMotor, rightTime, suppress);
	}

	/// <summary>
	/// forceFactor scales only the motor levels, not the durations; for example, a level of 0.8
	/// with a factor of 0.5 gives 0.4.
	/// </summary>
	public static void Vibrate(BaseVibrationPreset preset, float forceFactor, bool suppress = true)
	{
		var leftMotor = preset.leftLevel * forceFactor;
		var rightMotor = preset.rightLevel * forceFactor;
		var leftTime = preset.leftDuration;
		var rightTime = preset.rightDuration;
		UnityAutoSingleton<InputManager, UnityAutoSingleton.ImmortalAspect, InputManager.ResourceAspect>.I.VibrateAllAssigned(leftMotor, leftTime, rightMotor, rightTime, suppress);
	}
}
