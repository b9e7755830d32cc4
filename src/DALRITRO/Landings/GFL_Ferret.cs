/*
 * Drives a ferret's idle animation. Once Init builds an LND_HashHelper around the animator's
 * SetTrigger, the idle-end handlers pass it a set of trigger hashes (or one hash) and a delay
 * taken from a serialized range. The _isPlayful flag decides whether those handlers act at all.
 * Init must run before TalkRight or any playful handler, or _hashHelper is still null.
 */
namespace DALRITRO.Landings
{
    public class GFL_Ferret : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Delay ranges in seconds, one per idle pose and editable in the Inspector; the front pose
        /// defaults to 3–5.
        /// </summary>
        [UnityEngine.SerializeField] FloatRange _frontIdleEndDelay = new FloatRange(3f, 5f);
        [UnityEngine.SerializeField] FloatRange _downIdleEndDelay = new FloatRange(3f, 5f);
        [UnityEngine.SerializeField] FloatRange _rightIdleEndDelay = new FloatRange(5f, 8f);
        [UnityEngine.SerializeField] FloatRange _leftIdleEndDelay = new FloatRange(3f, 5f);

        /// <summary>
        /// These instance initializers read static hashes declared further down, which is fine
        /// because static fields are set before any instance exists.
        /// </summary>
        readonly int[] kFrontTriggers = 
        {
            kIsLookingDownTriggerHash,
            kIsLookingRightTriggerHash,
            kIsLookingLeftTriggerHash,
            kIsTailingTriggerHash,
            kIsBlinkingTriggerHash
        };
        readonly int[] kDownTriggers =
        {
            kIsIdlingTriggerHash,
            kIsLookingRightTriggerHash,
            kIsLookingLeftTriggerHash
        };

        static readonly int kIsIdlingTriggerHash        = UnityEngine.Animator.StringToHash("IsIdling");
        static readonly int kIsTailingTriggerHash       = UnityEngine.Animator.StringToHash("IsTailing");
        static readonly int kIsLookingDownTriggerHash   = UnityEngine.Animator.StringToHash("IsLookingDown");
        static readonly int kIsLookingRightTriggerHash  = UnityEngine.Animator.StringToHash("IsLookingRight");
        static readonly int kIsLookingLeftTriggerHash   = UnityEngine.Animator.StringToHash("IsLookingLeft");
        static readonly int kIsIdlingRightTriggerHash   = UnityEngine.Animator.StringToHash("IsIdlingRight");
        static readonly int kIsBlinkingTriggerHash      = UnityEngine.Animator.StringToHash("IsBlinking");

        bool _isPlayful;
        bool _isInited;
        LND_HashHelper _hashHelper;


        [UnityEngine.SerializeField] UnityEngine.Animator _animator;

        public void Init()
        {
            // Repeat calls return here, so the helper made by the first call is kept.
            if (_isInited)
            {
                return;
            }

            _isInited   = true;
            // The helper gets this component and the animator's SetTrigger, which it presumably
            // uses to fire the hashes passed to ApplyHash.
            _hashHelper = new LND_HashHelper(this, _animator.SetTrigger);
        }

        public void Idle()
        {
            _isPlayful = true;
        }

        public void TalkRight()
        {
            // Clearing the flag and stopping the helper keeps pending or later idle work from
            // replacing the talking pose.
            _isPlayful = false;
            _hashHelper.Stop();
            _animator.SetTrigger(kIsIdlingRightTriggerHash);
        }

        public void IdleAfterTalkRight()
        {
            // The flag is set again first so the idle-end handlers react when the idling animation
            // plays.
            _isPlayful = true;
            _animator.SetTrigger(kIsIdlingTriggerHash);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Not called in the shown code; Unity animation events can call private methods like this
        /// by name.
        /// </summary>
        void AnimEvent_FrontIdleEnd()
        {
            if (!_isPlayful)
            {
                return;
            }

            var time = _frontIdleEndDelay.Random();
            _hashHelper.ApplyHash(kFrontTriggers, time);
        }

        void AnimEvent_DownIdleEnd()
        {
            if (!_isPlayful)
            {
                return;
            }

            var time = _downIdleEndDelay.Random();
            _hashHelper.ApplyHash(kDownTriggers, time);
        }

        void AnimEvent_RightIdleEnd()
        {
            if (!_isPlayful)
            {
                return;
            }

            var time = _rightIdleEndDelay.Random();
            // The side poses only lead back to plain idling, not to another look.
            _hashHelper.ApplyHash(kIsIdlingTriggerHash, time);
        }

        void AnimEvent_LeftIdleEnd()
        {
            if (!_isPlayful)
            {
                return;
            }

            var time = _leftIdleEndDelay.Random();
            _hashHelper.ApplyHash(kIsIdlingTriggerHash, time);
        }
    }
}
