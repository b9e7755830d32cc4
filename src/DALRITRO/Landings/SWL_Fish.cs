/*
 * Runs a fish that jumps up at random intervals while the saved gum is still hidden, and releases
 * the gum when kicked mid-jump. Awake locks the kickable and initialises the gum, whose saved
 * state decides whether the fish is shown at all. A coroutine waits, unlocks the kickable and
 * plays the jump-up animation. Animation events then either restart the wait or, if a kick landed
 * during the jump, hand off to the gum and jump aside.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;


namespace DALRITRO.Landings
{
    public class SWL_Fish : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private KickableMaster _kickable;
        [SerializeField]
        private SWL_Gum _gum;
        [SerializeField]
        private LND_BroController _bro;
        [SerializeField]
        private Transform[] _flipTransforms;
        /// <summary>
        /// Seconds to wait before each jump-up. A new value is drawn from this range every cycle,
        /// so with the default each wait falls between 9 and 12.
        /// </summary>
        [SerializeField]
        private FloatRange _jumpUpDelay = new FloatRange(9, 12);


        private readonly int kJumpUpStateHash = Animator.StringToHash("JumpUp");
        private readonly int kJumpAsideStateHash = Animator.StringToHash("JumpAside");


        /// <summary>
        /// Set by a kick and cleared when the jump-up ends, so a kick only counts for the jump it
        /// landed in.
        /// </summary>
        private bool _isKicked;


        protected void Awake()
        {
            Init();
        }


        private void Init()
        {
            _kickable.Init();
            // Kicks are refused until the jump-up coroutine unlocks the kickable.
            _kickable.Lock();

            _gum.Init();

            switch (_gum.state)
            {
                case SWL_Gum.State.Hidden:
                    // The object is activated before scheduling because Unity cannot start a
                    // coroutine on an inactive object.
                    Show();
                    ScheduleJumpUp();
                    break;
                default:
                    Hide();
                    break;
            }
        }

        private void Show()
        {
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        private void JumpAside()
        {
            switch (_bro.lastKick.direction)
            {
                case KickDirection.Left:
                    FlipTransformsLeft();
                    break;
                case KickDirection.Right:
                    FlipTransformsRight();
                    break;
            }

            _kickable.Lock();
            _animator.Play(kJumpAsideStateHash);
        }

        private void FlipTransformsLeft()
        {
            for (int i = 0, n = _flipTransforms.Length; i < n; i++)
            {
                _flipTransforms[i].FlipLeft();
            }
        }

        private void FlipTransformsRight()
        {
            for (int i = 0, n = _flipTransforms.Length; i < n; i++)
            {
                _flipTransforms[i].FlipRight();
            }
        }


        #region Event

        public void OnKickEvent(IKicker kicker)
        {
            _isKicked = true;
        }

        #endregion Event


        #region JumpUp

        private void ScheduleJumpUp()
        {
            StartCoroutine(JumpUpCoroutine());
        }


        private IEnumerator JumpUpCoroutine()
        {
            yield return new WaitForSeconds(_jumpUpDelay.Random());

            _kickable.Unlock();
            _animator.Play(kJumpUpStateHash);
        }


        private void AnimEvent_JumpUpEnd()
        {
            _isKicked = false;

            _kickable.Lock();
            ScheduleJumpUp();
        }

        #endregion JumpUp


        #region JumpAwayEvent

        private void AnimEvent_CheckKick()
        {
            if (_isKicked && _bro.isKicking)
            {
                // Jump returns false unless the gum is still hidden, so the fish jumps aside only
                // while the saved state is Hidden.
                if (_gum.Jump())
                {
                    JumpAside();
                }
            }
        }
        #endregion JumpAwayEvent
    }
}
