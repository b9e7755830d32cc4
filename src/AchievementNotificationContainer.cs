/*
 * Asset that maps achievement names to icon sprites; they are edited as a serialized list, and
 * Populate turns that list into the _container lookup dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[CreateAssetMenu(
	menuName = "ScriptableObjects/Common/AchievementNotificationContainer",
	fileName = "New_AchievementNotificationContainer")]
public class AchievementNotificationContainer : BaseKeyValueContainer<AchievementName, Sprite>
{
	[SerializeField]
	private IconList _icons = new IconList();

	protected override void Populate()
	{
		var count = _icons.list.Length;
		_container = new Dictionary<AchievementName, Sprite>(count);

		for (int i = 0; i < count; ++i)
		{
			var icon = _icons.list[i];
			AchievementName key = icon.name;
			// Because entries are assigned through the indexer, a name listed twice keeps the
			// sprite from its last entry.
			_container[key] = icon.sprite;
		}
	}

	[Serializable]
	public class IconList : CustomPropertyArray<Icon>
	{
	}

	[Serializable]
	public class Icon
	{
		public AchievementName name;
		public Sprite sprite;
	}
}
