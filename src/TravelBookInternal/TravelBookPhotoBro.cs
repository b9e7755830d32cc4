/*
 * Shows or hides the bro body in a photo sample according to data.hasBro.
 */
using TravelBook;

using UnityEngine;

namespace TravelBookInternal
{
	public class TravelBookPhotoBro : TravelBookPhotoItem
	{
		//serialized field =================================================
		[SerializeField] private GameObject _broBody;

		//method ===========================================================
		public override void Init(TravelBookPhotoData data)
		{
			var hasBro = data.hasBro;

			//Body
			_broBody.SetActive(hasBro);
		}
	}
}
