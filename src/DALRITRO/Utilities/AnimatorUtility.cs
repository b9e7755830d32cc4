using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Play with the defaults this game uses: from the start of the state unless told otherwise,
	/// on the layer that holds it.
	/// </summary>
	public static class AnimatorUtility
	{
		public static void PlayDefaults(this Animator animator, int stateNameHash, float normalizedTime = 0f, int layer = -1)
		{
			animator.Play(stateNameHash, layer, normalizedTime);
		}
	}
}
