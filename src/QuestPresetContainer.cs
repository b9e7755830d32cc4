/*
 * Maps each biome to its array of quest presets, edited as a list of biome and preset-list
 * entries. The base container reads these pairs through items and matches keys with the biome
 * comparer. QuestServer loads the asset from Resources and indexes it by biome.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Quests/QuestPresetContainer")]
public class QuestPresetContainer : AutoKeyValueContainer<BiomeName, QuestPreset[], QuestPresetContainer.BiomeQuestPreset>
{
	[Serializable]
	public class BiomeQuestPresetList : CustomPropertyArray<BiomeQuestPreset>
	{

	}

	[Serializable]
	public class QuestPresetList : CustomPropertyArray<QuestPreset>
	{

	}

	[Serializable]
	public class BiomeQuestPreset : IKeyValuePair<BiomeName, QuestPreset[]>
	{
		[SerializeField]
		private BiomeNameStableEnum _biomeName;

		[SerializeField]
		private QuestPresetList _quests;

		/// <summary>
		/// The explicit interface members expose key and value only to the container's
		/// IKeyValuePair view, keeping the serialized fields private.
		/// </summary>
		BiomeName IKeyValuePair<BiomeName, QuestPreset[]>.key
		{
			get { return _biomeName.value; }
		}

		QuestPreset[] IKeyValuePair<BiomeName, QuestPreset[]>.value
		{
			get { return _quests.list; }
		}
	}

	protected override IList<BiomeQuestPreset> items => _questList.list;

	protected override IEqualityComparer<BiomeName> comparer => Comparers.BiomeNameComparer;

	[SerializeField]
	private BiomeQuestPresetList _questList = new BiomeQuestPresetList();
}
