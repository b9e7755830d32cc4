using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Button sprite sets by button name, built from the serialized list.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Common/ButtonSpritePresetContainer")]
public class ButtonSpritePresetContainer : BaseKeyValueContainer<ButtonName, ButtonSpritePreset>
{
	[Serializable]
	public class Entry
	{
		public ButtonName name;
		public ButtonSpritePreset preset;
	}

	[Serializable]
	public class EntryList : CustomPropertyArray<Entry>
	{
	}

	[SerializeField]
	private EntryList _presets = new EntryList();

	/// <summary>
	/// A name listed twice keeps its last preset.
	/// </summary>
	protected override void Populate()
	{
		var count = _presets.list.Length;
		_container = new Dictionary<ButtonName, ButtonSpritePreset>(count);

		for (int i = 0; i < count; ++i)
		{
			var entry = _presets.list[i];
			_container[entry.name] = entry.preset;
		}
	}
}
