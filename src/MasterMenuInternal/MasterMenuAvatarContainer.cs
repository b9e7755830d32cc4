using System;
using System.Collections.Generic;
using UnityEngine;

namespace MasterMenuInternal
{
	/// <summary>
	/// Avatar sprite shown on a save slot card for each Chu skin.
	/// </summary>
	[CreateAssetMenu(menuName = "ScriptableObjects/MasterMenu/MasterMenuAvatarContainer")]
	public class MasterMenuAvatarContainer : BaseKeyValueContainer<ChuSkinName, Sprite>
	{
		[Serializable]
		public class Avatar
		{
			public ChuSkinName skin;
			public Sprite sprite;
		}

		[Serializable]
		public class AvatarList : CustomPropertyArray<Avatar>
		{
		}

		[SerializeField]
		private AvatarList _avatars = new AvatarList();

		/// <summary>
		/// A skin listed twice keeps its last sprite.
		/// </summary>
		protected override void Populate()
		{
			var count = _avatars.list.Length;
			_container = new Dictionary<ChuSkinName, Sprite>(count);

			for (int i = 0; i < count; ++i)
			{
				var avatar = _avatars.list[i];
				_container[avatar.skin] = avatar.sprite;
			}
		}
	}
}
