/*
 * Asset holding the inspector-edited list of pen-friend presets, returned as the wrapper's own
 * array rather than a copy.
 */
using System;
using UnityEngine;

namespace DALRITRO.Landings
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Landings/Mailbox/LND_LetterFriendPresetContainer")]
	public class LND_LetterFriendPresetContainer : ScriptableObject
	{
		[Serializable]
		public class LetterFriendPresetList : CustomPropertyArray<LND_LetterFriendPreset> { }


		[SerializeField]
		private LetterFriendPresetList			_list					= new LetterFriendPresetList();


		public LND_LetterFriendPreset[] presets { get { return _list.list; } }
	}
}
