/*
 * Asset that maps simple notification kinds to icon sprites; they are edited as a serialized list,
 * and Populate turns that list into the _container lookup dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[CreateAssetMenuAttribute(
	menuName = "ScriptableObjects/Common/SimpleNofiticationContainer",
	fileName = "New_SimpleNofiticationContainer")]
public class SimpleNotificationContainer : BaseKeyValueContainer<SimpleNotification.Type, Sprite>
{
	[SerializeField]
	private IconList _icons = new IconList();

	protected override void Populate()
	{
		var count = _icons.list.Length;
		_container = new Dictionary<SimpleNotification.Type, Sprite>(count);

		for (int i = 0; i < count; ++i)
		{
			var icon = _icons.list[i];
			var key = icon.type;
			// Because entries are assigned through the indexer, a kind listed twice keeps the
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
		public SimpleNotification.Type type;
		public Sprite sprite;
	}
}
