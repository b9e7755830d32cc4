using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// Mailbox state of the landing: the postcard on sale and whether it has been bought, and the
	/// pen pals, whose letters are kept in the active save slot.
	/// </summary>
	public class LND_MailboxManager : UnitySemiSingleton<LND_MailboxManager>
	{
		[SerializeField]
		private LND_PostcardPreset _postcard;

		[SerializeField]
		private LND_LetterFriendPresetContainer _friendPresets;

		[SerializeField]
		private LND_LetterCostContainer _letterCosts;

		private bool _isPostcardBought;
		private bool _isPostcardPosted;
		private LND_LetterFriendServer _friendServer;
		private int _unreadLetterCount;

		public event Action onPostcardBought;

		public LND_PostcardPreset postcard
		{
			get { return _postcard; }
		}

		public bool isPostcardBought
		{
			get { return _isPostcardBought; }
		}

		public bool isPostcardPosted
		{
			get { return _isPostcardPosted; }
		}

		/// <summary>
		/// Pen pals with a letter not yet read, as counted by the last InitMailbox.
		/// </summary>
		public int unreadLetterCount
		{
			get { return _unreadLetterCount; }
		}

		/// <summary>
		/// Every pen pal of the save slot; AddFriends has run for the current biome.
		/// </summary>
		public LND_LetterFriendServer friendServer
		{
			get { return GetFriendServer(); }
		}

		/// <summary>
		/// Pays the postcard's cost from the player's money; nothing is spent when it fails.
		/// </summary>
		public MailboxBuyStatus BuyPostcard()
		{
			if (_isPostcardBought)
			{
				return MailboxBuyStatus.AlreadyBought;
			}

			if (!ItemManager.I.SubMoney(_postcard.cost))
			{
				return MailboxBuyStatus.NotEnoughMoney;
			}

			_isPostcardBought = true;
			SaveManager.I.activeSlot.postcardStorage.isBought[BiomeManager.I.biomeName] = true;
			onPostcardBought?.Invoke();
			return MailboxBuyStatus.Success;
		}
			/// <summary>
		/// Delivers the letters due after a race: each pen pal whose next letter needs no answer
		/// and belongs to this biome or an earlier one sends it.
		/// </summary>
		public void ReceiveLetters()
		{
			BiomeName biomeName = BiomeManager.I.biomeName;
			foreach (LND_LetterFriend friend in GetFriendServer().GetFriends())
			{
				if (friend.isUnlocked)
				{
					friend.UnlockNextLetterIfAutoAnswer(biomeName);
				}
			}
		}

		/// <summary>
		/// Reads the biome's postcard from the slot, brings the pen pals up to date with the biome
		/// and counts the unread letters.
		/// </summary>
		public void InitMailbox()
		{
			_isPostcardBought = SaveManager.I.activeSlot.postcardStorage.isBought[BiomeManager.I.biomeName];
			_unreadLetterCount = 0;
			foreach (LND_LetterFriend friend in GetFriendServer().GetFriends())
			{
				if (friend.isUnlocked && friend.hasUnreadLetter)
				{
					_unreadLetterCount++;
				}
			}
		}

		/// <summary>
		/// The cost of the friend's next letter, by how many letters it already sent.
		/// </summary>
		public int GetNextLetterCost(LND_LetterFriend friend)
		{
			return _letterCosts[friend.unlockedLetterCount];
		}

		/// <summary>
		/// Pays for an answer to the friend, which unlocks its next letter; nothing is spent when
		/// no letter is due in this biome.
		/// </summary>
		public MailboxBuyStatus BuyNextLetter(LND_LetterFriend friend)
		{
			BiomeName biomeName = BiomeManager.I.biomeName;
			if (null == friend.GetNextLetter(biomeName))
			{
				return MailboxBuyStatus.AlreadyBought;
			}

			if (!ItemManager.I.SubMoney(GetNextLetterCost(friend)))
			{
				return MailboxBuyStatus.NotEnoughMoney;
			}

			friend.UnlockNextLetter(biomeName);
			return MailboxBuyStatus.Success;
		}

		/// <summary>
		/// The server is made on first use over the slot's storage, and the presets of this
		/// landing are added to it once.
		/// </summary>
		private LND_LetterFriendServer GetFriendServer()
		{
			if (null == _friendServer)
			{
				_friendServer = new LND_LetterFriendServer(SaveManager.I.activeSlot.letterFriendStorage);
				if (null != _friendPresets)
				{
					_friendServer.AddFriends(_friendPresets.presets, BiomeManager.I.biomeName);
				}
			}

			return _friendServer;
		}
	}
}
