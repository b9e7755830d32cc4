using System.Collections.Generic;
using DALRITRO.Utilities;

/// <summary>
/// Survives scene loads and keeps the achievements earned, by key.
/// </summary>
public sealed class AchievementProviderManager : UnityAutoSingleton<AchievementProviderManager, UnityAutoSingleton.ImmortalAspect>
{
	private readonly HashSet<string> _triggeredKeys = new HashSet<string>();

	/// <summary>
	/// Earning a key already earned changes nothing.
	/// </summary>
	public void Trigger(string key)
	{
		_triggeredKeys.Add(key);
	}

	/// <summary>
	/// Forgets every earned achievement, so each can be earned again.
	/// </summary>
	public void ResetAll()
	{
		_triggeredKeys.Clear();
	}
}
