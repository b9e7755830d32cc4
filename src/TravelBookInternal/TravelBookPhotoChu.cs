/*
 * Shows only the Chu skin objects whose name equals data.skinName.
 */
using TravelBook;

using UnityEngine;

namespace TravelBookInternal
{
	public class TravelBookPhotoChu : TravelBookPhotoItem
	{
		//type =============================================================
		[System.Serializable]
		private class Skin
		{
			//serialized field =================================================
			[SerializeField] private ChuSkinNameStableEnum _name;
			[SerializeField] private GameObject _target;

			//method ===========================================================
			public bool Init(ChuSkinName name)
			{
				// Entries sharing one name all activate together.
				var isActive = _name.value == name;
				_target.SetActive(isActive);
				return isActive;
			}
		}

		//serialized field =================================================
		[SerializeField] private Skin[] _skins;

		//method ===========================================================
		public override void Init(TravelBookPhotoData data)
		{
			var skin = data.skinName;

			var isFound = false;
			// Each skin is visited, so a previous skin is hidden again; if no name matches,
			// nothing shows.
			for(int i = 0, size = _skins.Length; i < size; ++i)
			{
				isFound |= _skins[i].Init(skin);
			}
		}
	}
}
