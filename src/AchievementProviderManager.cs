using DALRITRO.Utilities;

/// <summary>
/// Survives scene loads and keeps the achievements earned, by key, in the local achievements
/// that SaveManager loads and writes.
/// </summary>
public sealed class AchievementProviderManager : UnityAutoSingleton<AchievementProviderManager, UnityAutoSingleton.ImmortalAspect>
{
	/// <summary>
	/// Earning a key already earned changes nothing.
	/// </summary>
	public void Trigger(string key)
	{
		var keys = SaveManager.I.achievements.simpleAchievements.keys;
		if (keys.Contains(key))
		{
			return;
		}

		keys.Add(key);
		SaveManager.I.Save(true);
	}

	/// <summary>
	/// Forgets every earned achievement, so each can be earned again.
	/// </summary>
	public void ResetAll()
	{
		SaveManager.I.achievements.simpleAchievements.keys.Clear();
		SaveManager.I.Save(true);
	}
}
