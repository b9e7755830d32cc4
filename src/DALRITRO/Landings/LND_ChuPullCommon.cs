/*
 * Plain pull strategy: it fires the pulling trigger, and the main idle trigger when forced to
 * finish. The body transform is ignored.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_ChuPullCommon : LND_ChuPullBase
	{
		private Animator _animator;

		public override void Init(Animator animator, Transform body)
		{
			_animator = animator;
		}

		public override void Pull()
		{
			_animator.SetTrigger(LND_ChuAnimatorHash.IsPullingCarTrigger);
		}

		public override void ForceComplete()
		{
			_animator.SetTrigger(LND_ChuAnimatorHash.IsIdlingMainTrigger);
		}
	}
}
