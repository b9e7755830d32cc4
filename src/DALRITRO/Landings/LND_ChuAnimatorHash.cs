/*
 * Computes the Chu animator parameter hashes once, so the controllers set parameters by int
 * instead of hashing strings on every call. Each string must match a parameter in the animator
 * controller.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_ChuAnimatorHash
	{
		public static readonly int IsPullingCarTrigger = Animator.StringToHash("IsPullingCar");
		public static readonly int IsPullingCarArrivalTrigger = Animator.StringToHash("IsPullingCarArrival");
		public static readonly int IsIdlingMainTrigger = Animator.StringToHash("IsIdlingMain");
		public static readonly int IsIdlingTrigger = Animator.StringToHash("IsIdling");
		public static readonly int IsTurningMainTrigger = Animator.StringToHash("IsTurningMain");
		public static readonly int IsLookingMainTrigger = Animator.StringToHash("IsLookingMain");
		public static readonly int IsLookingIdleMainTrigger = Animator.StringToHash("IsLookingIdleMain");
		/// <summary>
		/// This is the only bool parameter; the others are triggers.
		/// </summary>
		public static readonly int IsWalkingBool = Animator.StringToHash("IsWalking");
	}
}
