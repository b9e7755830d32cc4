using System;
using UnityEngine;

/// <summary>
/// Save data of the landings' mushroom stashes, stored in each save slot: whether the stash of
/// each biome was found. Every biome has an entry from the start, so reading one never misses.
/// </summary>
[Serializable]
public class MushroomStashStorage : ISerializationCallbackReceiver
{
	[Serializable]
	public class Stashes : SerializableDictionary<BiomeNameStableEnum, bool, Stashes.Pair>
	{
		[Serializable]
		public class Pair : BasePair
		{
		}

		public Stashes() : base(new BiomeNameStableEnumComparer())
		{
		}
	}

	public Stashes isFound;

	public MushroomStashStorage()
	{
		isFound = new Stashes();
		AddMissingBiomes();
	}

	void ISerializationCallbackReceiver.OnBeforeSerialize()
	{
	}

	/// <summary>
	/// A save written before a biome existed gets that biome's stash as not found.
	/// </summary>
	void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		AddMissingBiomes();
	}

	private void AddMissingBiomes()
	{
		for (var name = BiomeName.NightForest; name <= BiomeName.Final; name++)
		{
			if (!isFound.ContainsKey(name))
			{
				isFound.Add(name, false);
			}
		}
	}
}
