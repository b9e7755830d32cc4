/*
 * Shows the Yowie and, when freely is true, loops forever firing the hair-smoothing trigger. Each
 * trigger follows a random delay drawn from _hairDelay, 4 to 7 seconds by default.
 */
using System.Collections;
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class SWL_Yowie : MonoBehaviour
    {
        private readonly int kIsSmoothingHairTriggerHash = Animator.StringToHash("IsSmoothingHair");

        [SerializeField] private Animator _animator;
        [SerializeField] private FloatRange _hairDelay = new FloatRange(4f, 7f);

        private Coroutine _coroutine;

        public void Idle(bool freely)
        {
            // Stopping first means the repeated Idle calls SWL_Manager makes across states never
            // leave two loops running. With freely set to false, the Yowie stays still.
            this.StopCoroutineSafe(ref _coroutine);
            gameObject.SetActive(true);

            if (freely)
            {
                _coroutine = StartCoroutine(SmoothHairCoroutine());
            }
        }

        private IEnumerator SmoothHairCoroutine()
        {
            while (true)
            {
                yield return new WaitForSeconds(_hairDelay.Random());
                _animator.SetTrigger(kIsSmoothingHairTriggerHash);
            }
        }
    }
}
