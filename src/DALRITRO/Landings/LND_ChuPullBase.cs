/*
 * Contract for pull strategies: Init binds the animator and body, Pull starts the pull, and
 * ForceComplete ends it early.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public abstract class LND_ChuPullBase : MonoBehaviour
	{
		public abstract void Init(Animator animator, Transform body);

		public abstract void Pull();

		public abstract void ForceComplete();
	}
}
