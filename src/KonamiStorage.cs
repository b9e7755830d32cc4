using System;
using UnityEngine;

/// <summary>
/// Save data of the shops' arrow code, stored in each save slot: whether it was entered in each
/// biome. Every biome has an entry from the start, so reading one never misses.
/// </summary>
[Serializable]
public class KonamiStorage : ISerializationCallbackReceiver
{
	[Serializable]
	public class Konami : SerializableDictionary<BiomeNameStableEnum, bool, Konami.Pair>
	{
		[Serializable]
		public class Pair : BasePair
		{
		}

		public Konami() : base(new BiomeNameStableEnumComparer())
		{
		}
	}

	public Konami konami;

	public KonamiStorage()
	{
		konami = new Konami();
		AddMissingBiomes();
	}

	void ISerializationCallbackReceiver.OnBeforeSerialize()
	{
	}

	/// <summary>
	/// A save written before a biome existed gets that biome as not entered.
	/// </summary>
	void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		AddMissingBiomes();
	}

	private void AddMissingBiomes()
	{
		for (var name = BiomeName.NightForest; name <= BiomeName.Final; name++)
		{
			if (!konami.ContainsKey(name))
			{
				konami.Add(name, false);
			}
		}
	}
}
