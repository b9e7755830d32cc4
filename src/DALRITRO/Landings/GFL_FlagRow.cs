/*
 * In Start, plays every flag's Swing animation on layer 0 and staggers each flag's starting
 * normalized time.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class GFL_FlagRow : MonoBehaviour
	{
		[SerializeField]
		private Animator[] _animators;

		private void Start()
		{
			SwingFlags();
		}

		private void SwingFlags()
		{
			var animHash = Animator.StringToHash("Swing");

			var layer = 0;
			var startNormTime = 0F;

			for(int i = 0, iLen = _animators.Length; i < iLen; ++i)
			{
				_animators[i].Play(animHash, layer, startNormTime);
				// The offsets run 0, 0.2, 0.4 and so on up to 1.0, after which the modulo wraps
				// them back near zero.
				startNormTime += 0.2F;
				startNormTime %= 1.2F;
			}
		}
	}
}
