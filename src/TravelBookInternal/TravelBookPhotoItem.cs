/*
 * Base for photo sample parts that set up their visibility from one TravelBookPhotoData.
 */
using TravelBook;

using UnityEngine;

namespace TravelBookInternal
{
	public abstract class TravelBookPhotoItem : MonoBehaviour
	{
		//method ===========================================================
		public abstract void Init(TravelBookPhotoData data);
	}
}
