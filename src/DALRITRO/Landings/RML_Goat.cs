/*
 * Drives the idle goat through animator states, with chewing, baaing and footstep sounds. Each
 * idle group (0, 1, 2) lists its own variants plus idle states of neighbouring groups. When an
 * idle clip ends, an animation event passes that group's list and a delay to LND_HashHelper, which
 * was built with _animator.Play as its callback. Idle or IdleSilent must run first, because they
 * create the helper that Baa, Chew and the idle-end events use.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace DALRITRO.Landings {
    public class RML_Goat : MonoBehaviour {

        /// <summary>
        /// Range drawn anew at each idle-end event and passed to the hash helper as the delay.
        /// </summary>
        [SerializeField] private FloatRange _nextStateDelayRange = new FloatRange(2.0F, 4.0F);
        
        [Header("Animation")]
        [SerializeField] private Animator _animator = default;

        [Header("Audio")]
        [SerializeField] private AudioSource _chewSource = default;
        [SerializeField] private RandomAudioClipPlayer _stepPlayer = default;
        [SerializeField] private RandomAudioClipPlayer _baaPlayer = default;

        #region Hash
        private static readonly int kIsTalkingTriggerHash = Animator.StringToHash("IsTalking");

        private static readonly int kChewStateHash = Animator.StringToHash("Chew");

        private static readonly int k0BlinkStateHash = Animator.StringToHash("0_Blink");
        private static readonly int k1BlinkStateHash = Animator.StringToHash("1_Blink");
        private static readonly int k2BlinkStateHash = Animator.StringToHash("2_Blink");

        private static readonly int k0Leg1StateHash = Animator.StringToHash("0_Leg1");
        private static readonly int k0Leg2StateHash = Animator.StringToHash("0_Leg2");
        private static readonly int k0Leg3StateHash = Animator.StringToHash("0_Leg3");

        private static readonly int k1Leg1StateHash = Animator.StringToHash("1_Leg1");
        private static readonly int k1Leg2StateHash = Animator.StringToHash("1_Leg2");
        private static readonly int k1Leg3StateHash = Animator.StringToHash("1_Leg3");

        private static readonly int k2Leg1StateHash = Animator.StringToHash("2_Leg1");
        private static readonly int k2Leg2StateHash = Animator.StringToHash("2_Leg2");
        private static readonly int k2Leg3StateHash = Animator.StringToHash("2_Leg3");

        private static readonly int k0TalkStateHash = Animator.StringToHash("0_Talk");
        private static readonly int k1TalkStateHash = Animator.StringToHash("1_Talk");
        private static readonly int k2TalkStateHash = Animator.StringToHash("2_Talk");

        private static readonly int k0TailStateHash = Animator.StringToHash("0_Tail");
        private static readonly int k1TailStateHash = Animator.StringToHash("1_Tail");
        private static readonly int k2TailStateHash = Animator.StringToHash("2_Tail");

        private static readonly int k0IdleStateHash = Animator.StringToHash("0_Idle");
        private static readonly int k1IdleStateHash = Animator.StringToHash("1_Idle");
        private static readonly int k2IdleStateHash = Animator.StringToHash("2_Idle");
        #endregion

        #region States
        /// <summary>
        /// The only cross-group entry in group 0 is 1_Idle. Group 1 links to both 0_Idle and
        /// 2_Idle, and group 2 links back to 1_Idle.
        /// </summary>
        private readonly List<int> k0States = new List<int>() {
            k0BlinkStateHash,
            k0Leg1StateHash,
            k0Leg2StateHash,
            k0Leg3StateHash,
            k0TailStateHash,

            k1IdleStateHash
        };

        private readonly List<int> k1States = new List<int>() {
            k1BlinkStateHash,
            k1Leg1StateHash,
            k1Leg2StateHash,
            k1Leg3StateHash,
            k1TailStateHash,

            k0IdleStateHash,
            k2IdleStateHash
        };

        private readonly List<int> k2States = new List<int>() {
            k2BlinkStateHash,
            k2Leg1StateHash,
            k2Leg2StateHash,
            k2Leg3StateHash,
            k2TailStateHash,

            k1IdleStateHash
        };
        #endregion

        private LND_HashHelper _hashHelper;

        /// <summary>
        /// Talk variants are added to every group here but not in IdleSilent. Each call appends
        /// them again, so a second call leaves duplicate entries in all three lists.
        /// </summary>
        public void Idle() {
            InitHashHelper();

            k0States.Add(k0TalkStateHash);
            k1States.Add(k1TalkStateHash);
            k2States.Add(k2TalkStateHash);

            // Playback always starts in group 0, and later states come from the idle-end events.
            _animator.Play(k0States.Random());
        }

        public void IdleSilent() {
            InitHashHelper();
            _animator.Play(k0States.Random());
        }

        /// <summary>
        /// _hashHelper is null until Idle or IdleSilent has run, so Baa and Chew depend on one of
        /// them being called first.
        /// </summary>
        public void Baa() {
            _hashHelper.Stop();
            _animator.SetTrigger(kIsTalkingTriggerHash);
        }

        public void Chew() {
            _hashHelper.Stop();
            _animator.Play(kChewStateHash);
            _chewSource.Play();
        }

        /// <summary>
        /// The manager reaches Disable without calling Idle first (in the boss state, or once the
        /// goat pet is available), so _hashHelper may still be null here.
        /// </summary>
        public void Disable() {
            _hashHelper.StopSafe();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The helper is created only once, so repeated Idle calls keep the same helper and
        /// callback.
        /// </summary>
        private void InitHashHelper() {
            if (_hashHelper == null) {
                _hashHelper = new LND_HashHelper(
                    this,
                    _animator.Play
                );
            }
        }

        #region Animation Events
        /// <summary>
        /// These methods are called by name from animation clip events. The talk and step events
        /// play sounds through their RandomAudioClipPlayer.
        /// </summary>
        private void AnimEvent_Talk() {
            _baaPlayer.Play();
        }

        private void AnimEvent_Step() {
            _stepPlayer.Play();
        }

        /// <summary>
        /// Fired when a group-0 idle clip ends. It hands the group-0 list and a freshly drawn delay
        /// to the helper. The group-1 and group-2 handlers below do the same with their own lists.
        /// </summary>
        private void AnimEvent_Idle0Ends() {
            _hashHelper.ApplyHash(
                k0States,
                _nextStateDelayRange.Random()
            );
        }

        private void AnimEvent_Idle1Ends() {
            _hashHelper.ApplyHash(
                k1States,
                _nextStateDelayRange.Random()
            );
        }

        private void AnimEvent_Idle2Ends() {
            _hashHelper.ApplyHash(
                k2States,
                _nextStateDelayRange.Random()
            );
        }
        #endregion
    }
}
