/*
 * Shows the parts of the car entry that matches data.carName and hides every other entry.
 */
using TravelBook;

using UnityEngine;

namespace TravelBookInternal
{
	public class TravelBookPhotoCar : TravelBookPhotoItem
	{
		//type =============================================================
		[System.Serializable]
		private class Car
		{
			//serialized field =================================================
			[SerializeField] private CarNameStableEnum _name;
			[SerializeField] private GameObject _body;
			[SerializeField] private GameObject _sidecarBody;
			[SerializeField] private GameObject _frontWheel;
			[SerializeField] private GameObject _backWheel;

			//method ===========================================================
			public bool Init(CarName name, bool hasSidecar)
			{
				// Body, both wheels and sidecar follow the name match together.
				var isActive = _name.value == name;
				_body.SetActive(isActive);
				_frontWheel.SetActive(isActive);
				_backWheel.SetActive(isActive);

				// The sidecar appears only on the matching car and only when data.hasBro is true.
				_sidecarBody.SetActive(isActive & hasSidecar);

				return isActive;
			}
		}

		//serialized field =================================================
		[SerializeField] private Car[] _cars;

		//method ===========================================================
		public override void Init(TravelBookPhotoData data)
		{
			var carName = data.carName;
			var hasBro = data.hasBro;

			var isFound = false;
			// Every entry is visited, so each non-matching car is hidden; if no entry matches, no
			// car shows.
			for(int i = 0, size = _cars.Length; i < size; ++i)
			{
				isFound |= _cars[i].Init(carName, hasBro);
			}
		}
	}
}
