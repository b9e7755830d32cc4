/*
 * Inspector-authored description of one pen friend: its name and biome, an unlocked-letter count,
 * an unlocked flag, its letter presets and its avatar prefab.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Landings/Mailbox/LND_LetterFriendPreset")]
	public class LND_LetterFriendPreset : ScriptableObject
	{
		[SerializeField]
		private LetterFriendNameStableEnum	_friendName;
		[SerializeField]
		private BiomeNameStableEnum			_location;
		[SerializeField]
		private int							_unlockedLetterCount;
		[SerializeField]
		private bool						_isUnlocked;
		[SerializeField]
		private LND_LetterPreset[]			_letters						= new LND_LetterPreset[0];
		[SerializeField]
		private LND_LetterFriendAvatar		_avatarPrefab;


		/// <summary>
		/// Each stable-enum getter returns .value, turning the serialized stable enum into the
		/// runtime enum.
		/// </summary>
		public LetterFriendName friendName			{ get { return _friendName.value; } }
		public BiomeName		location			{ get { return _location.value; } }
		public int				unlockedLetterCount { get { return _unlockedLetterCount; } }
		public bool				isUnlocked { get { return _isUnlocked; } }
		
		public LND_LetterFriendAvatar avatarPrefab { get { return _avatarPrefab; } }
		/// <summary>
		/// Returns the serialized array itself rather than a copy, so callers share it with the
		/// asset.
		/// </summary>
		public LND_LetterPreset[] letters			{ get { return _letters; } }
	}
}
