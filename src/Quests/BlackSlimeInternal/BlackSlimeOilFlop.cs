/*
 * Repeating frame animation for an oil flop. Init sets the preset and local position. After that,
 * each enable starts a loop that waits half of oilFlopDelay, plays the animation, waits for it to
 * finish, and waits the other half. Disabling stops both the loop and the animator.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.BlackSlimeInternal
{
    public class BlackSlimeOilFlop : MonoBehaviour
    {
        [SerializeField] private SimpleFrameAnimator _animator;

        private BlackSlimePreset _preset;
        private Coroutine _runCoroutine;
        private bool _isInited = false;


        void OnEnable()
        {
            // Enables that happen before Init start nothing, because the preset is not yet set.
            if (_isInited)
            {
                _runCoroutine = StartCoroutine(RunCoroutine());
            }
        }

        void OnDisable()
        {
            CoroutineUtility.StopCoroutineSafe(this, ref _runCoroutine);
            _animator.Stop();
        }


        /// <summary>
        /// Инициализация объекта
        /// </summary>
        public void Init(BlackSlimePreset preset, Vector3 localPosition)
        {
            _preset = preset;
            transform.localPosition = localPosition;
            _isInited = true;
        }

        /// <summary>
        /// Корутина, управляющая отображением анимации
        /// </summary>
        private IEnumerator RunCoroutine()
        {
            do
            {
                // Ожидание между вспышками
                float halfDelay = _preset.oilFlopDelay * 0.5f;
                // The delay is read again on every cycle, so a preset change applies from the next
                // flash. With a delay of 2 seconds, each half is 1 second.
                WaitForSeconds halfDelayWait = new WaitForSeconds(halfDelay);

                yield return halfDelayWait; // Половина задержки

                // Вспышка
                _animator.Play();
                yield return _animator.wait;

                yield return halfDelayWait; // Вторая половина задержки

            }
            while (true);
        }
    }
}
