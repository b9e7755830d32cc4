/*
 * Inspector-authored description of one letter: the friend who sends it, the biome that unlocks
 * it, a localization key for its text, whether it shows on the left side, an auto-answer flag, a
 * colour and an avatar prefab. The stable-enum fields are exposed as plain runtime enum values.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Landings/Mailbox/LND_LetterPreset")]
	public class LND_LetterPreset : ScriptableObject
	{
		[SerializeField]
		private LetterFriendNameStableEnum	_friendName;
		[SerializeField]
		private BiomeNameStableEnum			_unlockInBiome;
		[SerializeField]
		private string						_localizationKey;
		[SerializeField]
		private bool						_isLeftSide;
		[SerializeField]
		private bool						_isAutoAnswer;
		[SerializeField]
		private Color						_color;
		[SerializeField]
		private Transform					_avatarPrefab;


		public LetterFriendName friendName			{ get { return _friendName.value; } }
		public BiomeName		unlockInBiome		{ get { return _unlockInBiome.value; } }
		public string			localizationKey		{ get { return _localizationKey; } }
		public bool				isLeftSide			{ get { return _isLeftSide; } }
		public bool				isAutoAnswer		{ get { return _isAutoAnswer; } }
		public Color			color				{ get { return _color; } }
		public Transform		avatarPrefab		{ get { return _avatarPrefab; } }
	}
}
