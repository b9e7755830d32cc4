/*
 * Animates the repair box with a random clip from the group for each state: red clips for Wait and
 * Repair, and green clips for Go. SetState plays a clip and re-arms _isAnimatorReady. When an idle
 * clip fires its end event while the flag is set, one delayed random pick is scheduled and the
 * flag is cleared. Idle-end events fired while a pick is pending are ignored, and the flag is set
 * again once the pick has played.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DALRITRO.Utilities;
using System.Collections;

namespace DALRITRO.Landings {
    public class RML_RepairBox : LND_BaseRepairBox {
        [SerializeField] private FloatRange _nextStateDelayRange = new FloatRange(2.0F, 4.0F);
        [SerializeField] private Animator _animator = default;

        private readonly int[] kWaitHashes = new int[] {
            Animator.StringToHash("RedUp"),
            Animator.StringToHash("RedRight"),
            Animator.StringToHash("RedLeft"),
            Animator.StringToHash("RedCunning"),
            Animator.StringToHash("RedUpHypno")
        };

        private readonly int[] kRepairHashes = new int[] {
            Animator.StringToHash("RedRepair1"),
            Animator.StringToHash("RedRepair2"),
            Animator.StringToHash("RedRepair3")
        };

        private readonly int[] kRepairingHashes = new int[] {
            Animator.StringToHash("GreenGo1"),
            Animator.StringToHash("GreenGo2")
        };

        private readonly int[] kWorkHashes = new int[] {
            Animator.StringToHash("GreenRight"),
            Animator.StringToHash("GreenLeft"),
            Animator.StringToHash("GreenUp"),
            Animator.StringToHash("GreenBlink")
        };

        private bool _isAnimatorReady = false;
        private Coroutine _playStateCoroutine;

        /// <summary>
        /// States other than Wait, Repair and Go are ignored, leaving both the animation and _state
        /// unchanged.
        /// </summary>
        public override void SetState(LND_RepairBoxState state) {
            switch (state) {
                case LND_RepairBoxState.Wait:
                    OnWait();
                    break;

                case LND_RepairBoxState.Repair:
                    OnRepair();
                    break;

                case LND_RepairBoxState.Go:
                    OnGo();
                    break;
            }
        }

        private void OnWait() {
            StopRandomStateCoroutine();
            _state = LND_RepairBoxState.Wait;
            _animator.Play(kWaitHashes.Random());
        }

        private void OnRepair() {
            StopRandomStateCoroutine();
            _state = LND_RepairBoxState.Repair;
            _animator.Play(kRepairHashes.Random());
        }

        private void OnGo() {
            StopRandomStateCoroutine();
            _state = LND_RepairBoxState.Go;
            _animator.Play(kRepairingHashes.Random());
        }

        /// <summary>
        /// Setting the flag here lets the first idle-end event after a state change schedule a new
        /// pick.
        /// </summary>
        private void StopRandomStateCoroutine() {
            _isAnimatorReady = true;
            this.StopCoroutineSafe(ref _playStateCoroutine);
        }

        /// <summary>
        /// A red idle end picks from the Wait group. The flag is cleared right after the coroutine
        /// starts, so further events are dropped until it plays its clip.
        /// </summary>
        private void AnimEvent_RedIdleEnds() {
            if (_isAnimatorReady) {
                _playStateCoroutine = StartCoroutine(
                    PlayRandomStateCoroutine(kWaitHashes)
                );

                _isAnimatorReady = false;
            }
        }

        /// <summary>
        /// A green idle end picks from the work group, not the Go group that OnGo plays.
        /// </summary>
        private void AnimEvent_GreenIdleEnds() {
            if (_isAnimatorReady) {
                _playStateCoroutine = StartCoroutine(
                    PlayRandomStateCoroutine(kWorkHashes)
                );

                _isAnimatorReady = false;
            }
        }

        /// <summary>
        /// Waits a random delay from _nextStateDelayRange, plays a random entry, then allows
        /// scheduling again.
        /// </summary>
        private IEnumerator PlayRandomStateCoroutine(int[] hashes) {
            yield return new WaitForSeconds(
                _nextStateDelayRange.Random()
            );

            _animator.Play(hashes.Random());
            _isAnimatorReady = true;
        }
    }
}
