using System;

/// <summary>
/// Local achievement progress, kept by SaveManager apart from the save slots and shared by all
/// of them. Replacing either part with a fresh instance drops those achievements.
/// </summary>
[Serializable]
public class AchievementStorage
{
	[Serializable]
	public class SimpleAchievements
	{
	}

	[Serializable]
	public class ProgressAchievements
	{
	}

	public SimpleAchievements simpleAchievements = new SimpleAchievements();
	public ProgressAchievements progressAchievements = new ProgressAchievements();
}
