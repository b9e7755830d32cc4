using System;
using System.Collections.Generic;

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
		/// <summary>
		/// The keys earned, each once.
		/// </summary>
		public List<string> keys = new List<string>();
	}

	[Serializable]
	public class ProgressAchievements
	{
	}

	public SimpleAchievements simpleAchievements = new SimpleAchievements();
	public ProgressAchievements progressAchievements = new ProgressAchievements();
}
