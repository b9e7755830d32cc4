/*
 * Fires an explosion animation at random intervals and relays its lights-off and lights-on moments
 * to a list of receivers. Init starts the idle state at a random normalized time, so each instance
 * begins at its own phase. It then starts a coroutine that waits a random delay and fires the
 * exploding trigger, forever. Animation events call the two handlers, which notify every receiver
 * in array order.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    [RequireComponent(typeof(Animator))]
    public class KCL_ExplosionController : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private KCL_ExplosionReceiverBase[] _receivers;
        [SerializeField]
        private FloatRange _delayRange = new FloatRange(20f, 70f);

        public void Init()
        {
            _animator.Play(kIdleStateHash, 0, Random.value);
            StartCoroutine(ExplodeCoroutine());
        }

        private IEnumerator ExplodeCoroutine()
        {
            while (true)
            {
                // A new delay is drawn each loop, between 20 and 70 seconds by default. The loop
                // only ends when the coroutine stops, for example when the GameObject is
                // deactivated or destroyed.
                var delay = _delayRange.Random();

                yield return new WaitForSeconds(delay);

                _animator.SetTrigger(kIsExplodingTriggerHash);
            }
        }

        private void NotifyReceiversOnLightsOff()
        {
            for (int i = 0, count = _receivers.Length; i < count; i++)
                _receivers[i].OnLightsOff();
        }

        private void NotifyReceiversOnLightsOn()
        {
            for (int i = 0, count = _receivers.Length; i < count; i++)
                _receivers[i].OnLightsOn();
        }

        //called from anim event
        private void AnimEvent_OnLightsOff()
        {
            NotifyReceiversOnLightsOff();
        }

        //called from anim event
        private void AnimEvent_OnLightsOn()
        {
            NotifyReceiversOnLightsOn();
        }

        private readonly int kIdleStateHash = Animator.StringToHash("Idle");
        private readonly int kIsExplodingTriggerHash = Animator.StringToHash("IsExploding");
    }
}
