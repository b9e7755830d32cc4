using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Save data of the quest obstacles, stored in each save slot: whether each obstacle with a save
/// key has been performed once. Every key below COUNT has an entry from the start.
/// </summary>
[Serializable]
public class QuestObstaclePerformStorage : ISerializationCallbackReceiver
{
	[Serializable]
	public class KeyStableEnum : StableEnum<QuestObstaclePerformSaveKey>
	{
		public static implicit operator KeyStableEnum(QuestObstaclePerformSaveKey value)
		{
			return new KeyStableEnum{ _value = value };
		}
	}

	public struct KeyStableEnumComparer : IEqualityComparer<KeyStableEnum>
	{
		public bool Equals(KeyStableEnum x, KeyStableEnum y)
		{
			return x.value == y.value;
		}

		public int GetHashCode(KeyStableEnum obj)
		{
			return (int)obj.value;
		}
	}

	[Serializable]
	public class Performed : SerializableDictionary<KeyStableEnum, bool, Performed.Pair>
	{
		[Serializable]
		public class Pair : BasePair
		{
		}

		public Performed() : base(new KeyStableEnumComparer())
		{
		}
	}

	public Performed isPerformed;

	public QuestObstaclePerformStorage()
	{
		isPerformed = new Performed();
		AddMissingKeys();
	}

	void ISerializationCallbackReceiver.OnBeforeSerialize()
	{
	}

	/// <summary>
	/// A save written before a key existed gets that obstacle as not performed.
	/// </summary>
	void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		AddMissingKeys();
	}

	private void AddMissingKeys()
	{
		for (var key = (QuestObstaclePerformSaveKey)0; key < QuestObstaclePerformSaveKey.COUNT; key++)
		{
			if (!isPerformed.ContainsKey(key))
			{
				isPerformed.Add(key, false);
			}
		}
	}
}
