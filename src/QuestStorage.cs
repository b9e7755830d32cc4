/*
 * Keeps a save slot's quests in a runtime dictionary keyed by QuestName. Because Unity cannot
 * serialize Dictionary, a copy keyed by the stable-enum wrapper is what Unity stores.
 * Serialization copies the runtime dictionary into it, and deserialization rebuilds the runtime
 * dictionary from it. Only each quest's done steps and state make the round trip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DALRITRO.Utilities;

[Serializable]
public class QuestStorage : ISerializationCallbackReceiver
{
	public Dictionary<QuestName, Quest> quests = null;

	[SerializeField]
	private SerializableQuests _serializedQuests = null;

	public QuestStorage()
	{
		// Capacity is an initial size hint; both dictionaries grow past it.
		int capacity = 43;
		quests = new Dictionary<QuestName, Quest>(capacity, Comparers.QuestNameComparer);
		_serializedQuests = new SerializableQuests(capacity, Comparers.QuestNameStableComparer);
	}

	void ISerializationCallbackReceiver.OnBeforeSerialize()
	{
		// Serialize Unity dictionary
		_serializedQuests.ClearIfNotEmpty();
		foreach(var pair in quests)
		{
			_serializedQuests.Add(pair.Key, pair.Value);
		}
	}

	void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		// Deserialize to Unity dictionary
		quests.ClearIfNotEmpty();
		foreach(KeyValuePair<QuestNameStableEnum, Quest> pair in _serializedQuests)
		{
			// Converts the stable wrapper back to a plain QuestName for the runtime key.
			quests.Add((QuestName)pair.Key, pair.Value);
		}
	}

	[Serializable]
	private class SerializableQuests : SerializableDictionary<QuestNameStableEnum, Quest, SerializableQuests.Pair>
	{
		public SerializableQuests(int capacity, IEqualityComparer<QuestNameStableEnum> comparer) : base(capacity, comparer)
		{
		}

		[Serializable]
		public class Pair : BasePair
		{

		}
	}
}
