/*
 * Shows only the pet objects whose name equals data.petName.
 */
using TravelBook;

using UnityEngine;

namespace TravelBookInternal
{
	public class TravelBookPhotoPet : TravelBookPhotoItem
	{
		//type =============================================================
		[System.Serializable]
		private class Pet
		{
			//serialized field =================================================
			[SerializeField] private PetNameStableEnum _name;
			[SerializeField] private GameObject _target;

			//method ===========================================================
			public bool Init(PetName name)
			{
				// Exact equality, so each entry matches a single pet name.
				var isActive = _name.value == name;
				_target.SetActive(isActive);
				return isActive;
			}
		}

		//serialized field =================================================
		[SerializeField] private Pet[] _pets;

		//method ===========================================================
		public override void Init(TravelBookPhotoData data)
		{
			var pet = data.petName;

			var isFound = false;
			// Every entry is visited, so stale pets are hidden; if no entry matches, none shows.
			for(int i = 0, size = _pets.Length; i < size; ++i)
			{
				isFound |= _pets[i].Init(pet);
			}
		}	
	}
}
