/*
 * Animates a character that dances to the radio or idles, and disappears when disabled. Each state
 * method first stops any pending delayed change, then records the state, fires its animator
 * trigger and starts or stops the radio. Radio kicks call OnRadioOn or OnRadioOff, which wait
 * _changeStateDelay seconds before switching. Once Disable sets Absent, those calls are ignored.
 */
using System;
using System.Collections;
using UnityEngine;

using BitStrap;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class DDL_Raimond : MonoBehaviour
    {
        private enum State
        {
            Idle,
            Dance1,
            Dance2,

            Absent
        }

        /// <summary>
        /// RandomIdle draws from kIdles, so an idle pick can also land on either dance; kDances is
        /// the pool used after the radio is switched on.
        /// </summary>
        private readonly State[] kIdles = new[] { State.Idle, State.Dance1, State.Dance2 };
        private readonly State[] kDances = new[] { State.Dance1, State.Dance2 };

        /// <summary>
        /// Trigger names are hashed once, so SetTrigger does not hash a string on each call.
        /// </summary>
        private readonly int kIsIdlingTriggerHash = Animator.StringToHash("IsIdling");
        private readonly int kIsDancing1TriggerHash = Animator.StringToHash("IsDancing1");
        private readonly int kIsDancing2TriggerHash = Animator.StringToHash("IsDancing2");

        [SerializeField] private DDL_Radio _radio;
        [SerializeField] private Animator _animator;
        [SerializeField] private Transform _movableRoot;
        [SerializeField] private Transform _arrivalPoint;

        /// <summary>
        /// Seconds between a radio kick and the matching animation change.
        /// </summary>
        [SerializeField] private float _changeStateDelay = 1.0f;

        private State _state;
        private Coroutine _changeStateCoroutine;


        /// <summary>
        /// Stopping the pending change before setting Absent keeps a queued coroutine from changing
        /// the state afterwards. The radio is hidden together with the character.
        /// </summary>
        public void Disable()
        {
            StopChangeStateCoroutine();
            _state = State.Absent;
            gameObject.SetActive(false);
            _radio.Hide();
        }


        public void RandomIdle()
        {
            var nextState = IListUtility.Random(kIdles);
            switch (nextState)
            {
                case State.Dance1:
                    Dance1();
                    break;
                case State.Dance2:
                    Dance2();
                    break;
                default:
                    Idle();
                    break;
            }
        }


        /// <summary>
        /// Places the character at the arrival point, facing left and idle, with the radio hidden;
        /// unlike Idle, it does not call _radio.Stop.
        /// </summary>
        public void Meet()
        {
            StopChangeStateCoroutine();

            _state = State.Idle;
            _animator.SetTrigger(kIsIdlingTriggerHash);
            _radio.Hide();
            _movableRoot.localPosition = _arrivalPoint.localPosition;
            _movableRoot.FlipLeft();
        }


        [Button(ExecutionMode.Runtime)]
        public void Idle()
        {
            // Stopping the pending coroutine first means an explicit change is not overwritten by
            // a delayed one from an earlier kick.
            StopChangeStateCoroutine();
            _state = State.Idle;
            _animator.SetTrigger(kIsIdlingTriggerHash);
            _radio.Stop();
        }

        [Button(ExecutionMode.Runtime)]
        private void Dance1()
        {
            StopChangeStateCoroutine();
            _state = State.Dance1;
            _animator.SetTrigger(kIsDancing1TriggerHash);
            _radio.Play();
        }

        [Button(ExecutionMode.Runtime)]
        private void Dance2()
        {
            StopChangeStateCoroutine();
            _state = State.Dance2;
            _animator.SetTrigger(kIsDancing2TriggerHash);
            _radio.Play();
        }


        public void OnRadioOn()
        {
            if (_state != State.Absent)
            {
                // A new kick replaces any change still waiting, so only the last kick within the
                // delay takes effect.
                StopChangeStateCoroutine();
                _changeStateCoroutine = StartCoroutine(DanceCoroutine());
            }
        }

        public void OnRadioOff()
        {
            if (_state != State.Absent)
            {
                StopChangeStateCoroutine();
                _changeStateCoroutine = StartCoroutine(IdleCoroutine());
            }
        }

        private IEnumerator DanceCoroutine()
        {
            yield return new WaitForSeconds(_changeStateDelay);

            var nextState = IListUtility.Random(kDances);
            switch (nextState)
            {
                case State.Dance1:
                    Dance1();
                    break;
                default:
                    Dance2();
                    break;
            }
        }

        private IEnumerator IdleCoroutine()
        {
            yield return new WaitForSeconds(_changeStateDelay);
            Idle();
        }


        private void StopChangeStateCoroutine() => CoroutineUtility.StopCoroutineSafe(this, ref _changeStateCoroutine);
    }
}
