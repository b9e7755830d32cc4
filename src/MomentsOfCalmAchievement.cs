using UnityEngine;

/// <summary>
/// Earned by listening to the whole backpack theme: the theme must play from start to end without
/// being cut off. The real time between start and end is compared with the clip length.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Achievements/Advanced/MomentsOfCalm", fileName = "MomentsOfCalm")]
public class MomentsOfCalmAchievement : ScriptableObject
{
	/// <summary>
	/// Slack for frame timing when the end is reported.
	/// </summary>
	private const float kTolerance = 0.1f;

	private float _themeLength;
	private float _themeStartTime = -1f;
	private bool _isAchieved;

	public void OnInvetoryInit(float themeLength)
	{
		_themeLength = themeLength;
		_themeStartTime = -1f;
	}

	public void OnInventoryThemeStart()
	{
		_themeStartTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// An end without a start is ignored.
	/// </summary>
	public void OnInventoryThemeEnd()
	{
		if (_themeStartTime < 0f)
		{
			return;
		}

		float listened = Time.realtimeSinceStartup - _themeStartTime;
		_themeStartTime = -1f;

		if (listened + kTolerance >= _themeLength)
		{
			_isAchieved = true;
		}
	}
}
