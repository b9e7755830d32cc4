using System;
using System.Collections.Generic;
using UnityEngine;
using DistortionMode = EffectManagerInternal.DistortionMode;

namespace MasterMenuInternal
{
	/// <summary>
	/// Localization key of the label shown for each distortion mode.
	/// </summary>
	[CreateAssetMenu(menuName = "ScriptableObjects/MasterMenu/DistortionModeLocalization")]
	public class DistortionModeLocalization : BaseKeyValueContainer<DistortionMode, string>
	{
		[Serializable]
		public class Entry
		{
			public DistortionMode mode;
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
			_container = new Dictionary<DistortionMode, string>(count);

			for (int i = 0; i < count; ++i)
			{
				var entry = _entries.list[i];
				_container[entry.mode] = entry.key;
			}
		}
	}
}
