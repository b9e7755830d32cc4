using System;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// Runtime state of one pen pal. Only the three fields marked SerializeField persist; the rest
	/// is refilled from the preset by Init after loading.
	/// </summary>
	[Serializable]
	public class LND_LetterFriend
	{
		private LetterFriendName    _friendName;
		private BiomeName           _location;
		private bool                _isUnlocked;
		private LND_LetterFriendAvatar _avatarPrefab;
		private	LND_LetterPreset[]  _letters;

		[SerializeField]
		private int                 _unlockedLetterCount;
		[SerializeField]
		private bool                _hasUnreadLetter;
		[SerializeField]
		private bool                _isChuWaitingForAnswer;


		public LetterFriendName friendName          { get { return _friendName; } }
		public BiomeName        location            { get { return _location; } }
		public int              unlockedLetterCount { get { return _unlockedLetterCount; } }
		public bool             hasUnreadLetter     { get { return _hasUnreadLetter; } }
		/// <summary>
		/// True when no letter is left to unlock; an empty letter array counts as fully unlocked.
		/// </summary>
		public bool             isEveryLetterUnlocked { get { return _unlockedLetterCount >= _letters.Length; } }
		public bool             isUnlocked              { get { return _isUnlocked; } }
		public bool             isChuWaitingForAnswer   { get { return _isChuWaitingForAnswer; } }

		public LND_LetterFriendAvatar avatarPrefab      { get { return _avatarPrefab; } }
		public LND_LetterPreset[] letters               { get { return _letters; } }

		/// <summary>
		/// The first letter not yet unlocked, or null once all are unlocked.
		/// </summary>
		public LND_LetterPreset nextLetter
		{
			get
			{
				if (_unlockedLetterCount >= _letters.Length)
					return null;
				return _letters[_unlockedLetterCount];
			}
		}

		/// <summary>
		/// The most recently unlocked letter, or null while none is unlocked.
		/// </summary>
		public LND_LetterPreset lastLetter
		{
			get
			{
				if (_unlockedLetterCount <= 0)
					return null;
				return _letters[_unlockedLetterCount - 1];
			}
		}


		public LND_LetterFriend(LND_LetterFriendPreset preset)
		{
			Init(preset);

			// Unlock count and unlocked flag come from the preset only here, on first creation;
			// Init leaves saved progress alone.
			_unlockedLetterCount = preset.unlockedLetterCount;
			_isUnlocked = preset.isUnlocked;
			_hasUnreadLetter = false;
			_isChuWaitingForAnswer = false;
		}


		/// <summary>
		/// Refreshes the preset-owned data without touching progress, so edited presets apply to
		/// existing saved friends.
		/// </summary>
		public void Init(LND_LetterFriendPreset preset)
		{
			_friendName = preset.friendName;
			_location = preset.location;
			_avatarPrefab = preset.avatarPrefab;
			_letters = preset.letters;
		}


		/// <summary>
		/// A friend unlocks once the player reaches the biome of its first letter. This relies on
		/// BiomeName values being ordered by progression, and it needs at least one letter.
		/// </summary>
		public void UnlockFriend(BiomeName currentBiome)
		{
			if (_isUnlocked)
				return;

			var firstLetter = _letters[0];
			_isUnlocked = (int)firstLetter.unlockInBiome <= (int)currentBiome;
		}


		/// <summary>
		/// Unlocks at most one letter per call and returns false when none is left or the next
		/// letter belongs to a later biome.
		/// </summary>
		public bool UnlockNextLetter(BiomeName currentBiome)
		{
			var nextLetter = this.nextLetter;
			if (null == nextLetter)
				return false;
			if ((int)nextLetter.unlockInBiome > (int)currentBiome)
				return false;

			_unlockedLetterCount++;
			_hasUnreadLetter = true;
			SetChuWaitState(nextLetter);
			return true;
		}


		// letter 의 auto answer 속성까지 AND검사한 UnlockNextLetter
		public bool UnlockNextLetterIfAutoAnswer(BiomeName currentBiome)
		{
			var nextLetter = this.nextLetter;
			if (null == nextLetter)
				return false;
			if ((int)nextLetter.unlockInBiome > (int)currentBiome)
				return false;
			if (!nextLetter.isAutoAnswer)
				return false;

			_unlockedLetterCount++;
			_hasUnreadLetter = true;
			SetChuWaitState(nextLetter);
			return true;
		}


		/// <summary>
		/// Set again on every unlock, so it is cleared whenever a letter from any friend but Chu is
		/// unlocked.
		/// </summary>
		private void SetChuWaitState(LND_LetterPreset nextLetter)
		{
			_isChuWaitingForAnswer = LetterFriendName.Chu == nextLetter.friendName;
		}


		public void ResetChuWaitState()
		{
			_isChuWaitingForAnswer = false;
		}


		/// <summary>
		/// Clears the wait only when a next letter exists and is already reachable in the current
		/// biome.
		/// </summary>
		public void ResetChuWaitStateIfNoAutoAnswer(BiomeName currentBiome)
		{
			var nextLetter = this.nextLetter;
			if (null == nextLetter)
				return ;
			if ((int)nextLetter.unlockInBiome > (int)currentBiome)
				return ;

			_isChuWaitingForAnswer = false;
		}


		public void MarkLettersAsRead()
		{
			_hasUnreadLetter = false;			
		}


		/// <summary>
		/// Same checks as UnlockNextLetter, but this one changes no state.
		/// </summary>
		public LND_LetterPreset GetNextLetter(BiomeName currentBiome)
		{
			var nextLetter = this.nextLetter;
			if (null == nextLetter)
				return null;
			if ((int)nextLetter.unlockInBiome <= (int)currentBiome)
				return nextLetter;

			return null;
		}
	}
}
