/*
 * Holds localization keys for task-complete notifications and returns one through the Random
 * extension, or an empty string when none are set.
 */
using UnityEngine;
using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Managers/QuestManager")]
public class QuestManagerProfile : ScriptableObject
{
	[SerializeField]
	private string[] _taskCompleteKeys = null;

	public string randomTaskCompleteKey
	{
		get
		{
			if(_taskCompleteKeys == null || _taskCompleteKeys.Length == 0)
			{
				return string.Empty;
			}

			return _taskCompleteKeys.Random();
		}
	}
}
