using System;
using System.Collections.Generic;
using UnityEngine;

namespace MasterMenuInternal
{
	/// <summary>
	/// Localization key of the label shown for each custom effects mode.
	/// </summary>
	[CreateAssetMenu(menuName = "ScriptableObjects/MasterMenu/CustomEffectModeLocalization")]
	public class CustomEffectModeLocalization : BaseKeyValueContainer<CustomEffectMode, string>
	{
		[Serializable]
		public class Entry
		{
			public CustomEffectMode mode;
			public string key;
		}

		[Serializable]
		public class EntryList : CustomPropertyArray<Entry>
		{
		}

		[SerializeField]
		private EntryList _entries = new EntryList();

		/// <summary>
		/// A mode listed twice keeps its last key.
		/// </summary>
		protected override void Populate()
		{
			var count = _entries.list.Length;
			_container = new Dictionary<CustomEffectMode, string>(count);

			for (int i = 0; i < count; ++i)
			{
				var entry = _entries.list[i];
				_container[entry.mode] = entry.key;
			}
		}
	}
}
