using UnityEngine;

/// <summary>
/// An achievement earned at once, by one Trigger call; the key names it on the platform.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Achievements/" + nameof(SimpleAchievement), fileName = nameof(SimpleAchievement))]
public class SimpleAchievement : ScriptableObject
{
	[SerializeField]
	private string _key;

	/// <summary>
	/// Triggering an achievement already earned changes nothing.
	/// </summary>
	public void Trigger()
	{
		AchievementProviderManager.I.Trigger(_key);
	}
}
