using System;
using UnityEngine;

/// <summary>
/// Save data of the postcards, stored in each save slot: whether the postcard of each biome was
/// bought at its mailbox. Every biome has an entry from the start, so reading one never misses.
/// </summary>
[Serializable]
public class PostcardStorage : ISerializationCallbackReceiver
{
	[Serializable]
	public class Postcards : SerializableDictionary<BiomeNameStableEnum, bool, Postcards.Pair>
	{
		[Serializable]
		public class Pair : BasePair
		{
		}

		public Postcards() : base(new BiomeNameStableEnumComparer())
		{
		}
	}

	public Postcards isBought;

	public PostcardStorage()
	{
		isBought = new Postcards();
		AddMissingBiomes();
	}

	void ISerializationCallbackReceiver.OnBeforeSerialize()
	{
	}

	/// <summary>
	/// A save written before a biome existed gets that biome's postcard as not bought.
	/// </summary>
	void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		AddMissingBiomes();
	}

	private void AddMissingBiomes()
	{
		for (var name = BiomeName.NightForest; name <= BiomeName.Final; name++)
		{
			if (!isBought.ContainsKey(name))
			{
				isBought.Add(name, false);
			}
		}
	}
}
