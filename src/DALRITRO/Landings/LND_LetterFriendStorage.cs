/*
 * Serializable holder for the pen-friend dictionary. Because Unity cannot serialize a Dictionary,
 * the runtime friends map is copied into a serializable dictionary keyed by the stable enum before
 * serialization and copied back after deserialization. Both maps start with capacity 9, each with
 * its own name comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;


namespace DALRITRO.Landings
{
	[Serializable]
	public class LND_LetterFriendStorage : ISerializationCallbackReceiver
	{
		[Serializable]
		private class Friends : SerializableDictionary<LetterFriendNameStableEnum, LND_LetterFriend, Friends.Pair>
		{
			public Friends(int capacity, IEqualityComparer<LetterFriendNameStableEnum> comparer)
				: base(capacity, comparer)
			{
			}


			[Serializable]
			public class Pair : SerializableDictionary<LetterFriendNameStableEnum, LND_LetterFriend, Friends.Pair>.BasePair
			{
			}
		}


		public Dictionary<LetterFriendName, LND_LetterFriend>	friends;

#pragma warning disable 169, 414
		[SerializeField]
		private Friends											_serializedFriends;
#pragma warning restore 169, 414


		public LND_LetterFriendStorage()
		{
			const int kDefaultCapacity = 9;
			this.friends = new Dictionary<LetterFriendName, LND_LetterFriend>(kDefaultCapacity, Comparers.LetterFriendNameComparer);
			_serializedFriends = new Friends(kDefaultCapacity, Comparers.LetterFriendNameStableComparer);
		}


		void ISerializationCallbackReceiver.OnBeforeSerialize()
		{
			_serializedFriends.ClearIfNotEmpty();
			// The copy is rebuilt from scratch each time, so friends removed from the runtime map
			// do not linger in saved data; each key converts to the stable enum on Add.
			foreach (var kv in friends)
				_serializedFriends.Add(kv.Key, kv.Value);
		}


		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			// Clearing first keeps entries from before deserialization out of the rebuilt map; a
			// duplicate key here would make Dictionary.Add throw.
			friends.ClearIfNotEmpty();
			foreach (var kv in _serializedFriends)
				friends.Add(kv.Key, kv.Value);
		}
	}
}
