using UnityEngine;

/// <summary>
/// Base of the achievements whose progress is shown in steps; the key names it on the platform.
/// </summary>
public abstract class BaseProgressAchievement : ScriptableObject
{
	[SerializeField]
	private string _key;

	public string key
	{
		get { return _key; }
	}
}
