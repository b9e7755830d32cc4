using UnityEngine;

/// <summary>
/// Gamepad rumble: a level and a duration in seconds for each motor, played by VibrationHelper.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/" + nameof(BaseVibrationPreset), fileName = nameof(BaseVibrationPreset))]
public class BaseVibrationPreset : ScriptableObject
{
	[SerializeField, Range(0f, 1f)]
	private float _leftLevel;
	[SerializeField]
	private float _leftDuration;
	[SerializeField, Range(0f, 1f)]
	private float _rightLevel;
	[SerializeField]
	private float _rightDuration;

	public float leftLevel
	{
		get { return _leftLevel; }
	}

	public float leftDuration
	{
		get { return _leftDuration; }
	}

	public float rightLevel
	{
		get { return _rightLevel; }
	}

	public float rightDuration
	{
		get { return _rightDuration; }
	}
}
