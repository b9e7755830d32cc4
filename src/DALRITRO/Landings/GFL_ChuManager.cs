/*
 * Places the character at the arrival point, flips it and fires the arrival animator trigger.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class GFL_ChuManager : LND_ChuManager
	{
		[Header("GFL")]
		[SerializeField]
		private Transform _arrivePoint;

		public void Arrive()
		{
			Replace(_arrivePoint);
			Flip();
			_animator.SetTrigger(LND_ChuAnimatorHash.IsPullingCarArrivalTrigger);
		}
	}
}
