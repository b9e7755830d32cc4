using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holder prefab for each holder type, built from the serialized list.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Modificators/ModificatorHolderContainer")]
public class ModificatorHolderContainer : BaseKeyValueContainer<ModificatorHolder, BaseModificatorHolder>
{
	[Serializable]
	public class Entry
	{
		public ModificatorHolder type;
		public BaseModificatorHolder prefab;
	}

	[Serializable]
	public class EntryList : CustomPropertyArray<Entry>
	{
	}

	[SerializeField]
	private EntryList _holders = new EntryList();

	/// <summary>
	/// A type listed twice keeps its last prefab.
	/// </summary>
	protected override void Populate()
	{
		var count = _holders.list.Length;
		_container = new Dictionary<ModificatorHolder, BaseModificatorHolder>(count);

		for (int i = 0; i < count; ++i)
		{
			var entry = _holders.list[i];
			_container[entry.type] = entry.prefab;
		}
	}
}
