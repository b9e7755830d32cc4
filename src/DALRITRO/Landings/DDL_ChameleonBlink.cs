/*
 * Once Init starts the coroutine, fires the animator's blink trigger forever, waiting a random
 * time from _delayRange (40 to 50 seconds by default) between blinks.
 */
using System.Collections;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class DDL_ChameleonBlink : MonoBehaviour
	{
		private readonly int kIsBlinkingTriggerHash = Animator.StringToHash("IsBlinking");

		[SerializeField]
		private Animator _animator;

		[SerializeField]
		private FloatRange _delayRange = new FloatRange(40f, 50f);

		public void Init()
		{
			StartCoroutine(BlinkCoroutine());
		}

		private IEnumerator BlinkCoroutine()
		{
			while (true)
			{
				yield return new WaitForSeconds(_delayRange.Random());
				_animator.SetTrigger(kIsBlinkingTriggerHash);
			}
		}
	}
}
