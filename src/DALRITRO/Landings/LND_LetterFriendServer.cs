/*
 * Runtime registry of pen friends kept in an LND_LetterFriendStorage dictionary keyed by friend
 * name. AddFriends merges presets into storage, re-initialising a friend already stored or
 * creating a new one, then unlocks each for the given biome. Lookups by an unknown name return
 * null, and the default friend is the Wolf entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_LetterFriendServer
	{
		private const LetterFriendName				kDefaultFriendName				= LetterFriendName.Wolf;


		private readonly LND_LetterFriendStorage	_storage;


		public LND_LetterFriendServer(LND_LetterFriendStorage storage)
		{
			_storage = storage;
		}

		
		public void AddFriends(LND_LetterFriendPreset[] presets, BiomeName biomeName)
		{
			// A null array or an invalid biome leaves storage unchanged.
			if (null == presets)
				return;
			if (!BiomeHelper.IsValidBiomeName(biomeName))
				return;

			{
				var i = 0;
				var n = presets.Length;
				for (; i<n; ++i)
					AddFriend(presets[i]).UnlockFriend(biomeName);
			}
		}


		private LND_LetterFriend AddFriend(LND_LetterFriendPreset preset)
		{
			var name = preset.friendName;
			LND_LetterFriend mail;
			// Updating the stored instance in place keeps the same object that GetFriend and
			// GetFriends hand out.
			if (_storage.friends.TryGetValue(name, out mail))
				mail.Init(preset);
			else
			{
				mail = new LND_LetterFriend(preset);
				_storage.friends[name] = mail;
			}

			return mail;
		}


		public LND_LetterFriend GetDefaultFriend()
		{
			return GetFriend(kDefaultFriendName);
		}


		public LND_LetterFriend GetFriend(LetterFriendName name)
		{
			LND_LetterFriend friend;
			if (!_storage.friends.TryGetValue(name, out friend))
				return null;
			return friend;
		}


		public IEnumerable<LND_LetterFriend> GetFriends()
		{
			// Returns the live values view; adding a new friend while it is being enumerated
			// invalidates the enumeration.
			return _storage.friends.Values;
		}
	}
}
