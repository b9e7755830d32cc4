using SC.ConnectionOS;
using UnityEngine;

/// <summary>
/// Base of the achievements earned once by their own rules; Init binds the provider and reads
/// whether the key is already earned there.
/// </summary>
public abstract class BaseSingleAchievement : ScriptableObject
{
	[SerializeField]
	private string _key;

	protected bool _isAchieved;

	private IAchievementProvider _provider;

	public virtual void Init(IAchievementProvider provider)
	{
		_provider = provider;
		_isAchieved = provider.IsAchieved(_key);
	}

	/// <summary>
	/// Triggering an achievement already earned changes nothing.
	/// </summary>
	protected void TriggerInternal()
	{
		if (_isAchieved)
		{
			return;
		}

		_isAchieved = true;
		_provider.Trigger(_key);
	}
}
