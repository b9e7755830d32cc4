/*
 * Drives the owl's animator through trigger hashes. In playful mode it cycles random idle
 * animations; in busy mode it holds the right-facing idle. Init picks the mode, resets the gum,
 * reparents the speech bubble, and creates or stops the trigger helper. Animation events then
 * schedule the next trigger after a delay drawn from a range. Takeoff ends in a tween to the
 * fly-away point, after which the owl deactivates and marks the phrase await ready. Disable stops
 * pending triggers, hides the owl and re-inits the gum with true.
 */
using UnityEngine;
using DG.Tweening;

namespace DALRITRO.Landings
{
    public class WFL_Owl : MonoBehaviour
    {
        [SerializeField] private Animator _animator;
        // speechbubbles
        [SerializeField] private Transform          _speechBubbleOwner;
        [SerializeField] private Transform          _nonKickableRoot;
        [SerializeField] private PhraseAwait        _phraseAwait;
        // fly away
        [SerializeField] private Transform _flyAwayPoint;
        [SerializeField] private AnimationCurvePreset _flyAwayCurve;
        // gum
        [Header("Gum")]
        [SerializeField] private Transform  _gumStumpRoot;
        [SerializeField] private Transform  _gumGroundRoot;
        [SerializeField] private WFL_Gum    _gum;
        // audio
        [Header("Audio")]
        [SerializeField] private BaseAudioClipPlayer _talkPlayer;
        [SerializeField] private BaseAudioClipPlayer _wingbeatPlayer;

        // playful / busy behaviours differ
        private bool _isPlayful;

        // next state delay
        [Header("Next state delay")]
        [SerializeField] private FloatRange _rightIdleEndDelayRange = new FloatRange(5f, 8f);
        [SerializeField] private FloatRange _frontIdleEndDelayRange = new FloatRange(3f, 5f);
        /// <summary>
        /// The static hashes declared below are already set here, because static field initializers
        /// run before any instance field initializer.
        /// </summary>
        private readonly int[] kRightTriggers = new[] {kIsTurningFrontTriggerHash };
        /// <summary>
        /// The front-idle end passes this whole set, including the turn to the right. The
        /// right-idle end passes only the turn to the front, so playful mode keeps coming back to
        /// both idles.
        /// </summary>
        private readonly int[] kFrontTriggers = new[] { kIsBlinkingTriggerHash,
                                                        kIsWingBeatingTriggerHash,
                                                        kIsTwisting1TriggerHash,
                                                        kIsTwisting2TriggerHash,
                                                        kIsTwisting3TriggerHash,
                                                        kIsTurningRightTriggerHash };

        // helpers
        private LND_HashHelper _triggerHelper;

        // cache
        private Transform _transform;

        // animation hash
        private static readonly int kIsRightIdleTriggerHash = Animator.StringToHash("IsRightIdle");
        private static readonly int kIsTakeoffTriggerHash = Animator.StringToHash("IsTakeoff");
        private static readonly int kIsBlinkingTriggerHash = Animator.StringToHash("IsBlinking");
        private static readonly int kIsWingBeatingTriggerHash = Animator.StringToHash("IsWingBeating");
        private static readonly int kIsWingBeatingShortTriggerHash = Animator.StringToHash("IsWingBeatingShort");
        private static readonly int kIsTwisting1TriggerHash = Animator.StringToHash("IsTwisting1");
        private static readonly int kIsTwisting2TriggerHash = Animator.StringToHash("IsTwisting2");
        private static readonly int kIsTwisting3TriggerHash = Animator.StringToHash("IsTwisting3");
        private static readonly int kIsTurningRightTriggerHash = Animator.StringToHash("IsTurningRight");
        private static readonly int kIsTurningFrontTriggerHash = Animator.StringToHash("IsTurningFront");

        // fly away
        [Header("Fly away")]
        [SerializeField] private float  _flyAwaySpeed = 0.85f;

        public void Init(bool isPlayful)
        {
            _isPlayful = isPlayful;
            // The transform is cached here, so AnimEvent_TakeoffEnd relies on Init having run.
            _transform = transform;
            _gum.Init(false, _gumStumpRoot, _gumGroundRoot);
            // The speech bubble moves under the non-kickable root and keeps its world position;
            // takeoff later puts it back under the owl.
            _speechBubbleOwner.SetParent(_nonKickableRoot, true);
            InitTriggerHelper();
            if (isPlayful)
            {
                SetPlayfulBehaviour();
            }
            else
            {
                SetBusyBehaviour();
            }
        }

        private void InitTriggerHelper()
        {
            // The helper is created once and reused. A repeat Init stops any pending trigger so
            // the previous mode's schedule does not carry over.
            if (_triggerHelper == null)
            {
                _triggerHelper = new LND_HashHelper(this, _animator.SetTrigger);
            }
            else
            {
                _triggerHelper.Stop();
            }
        }

        /// <summary>
        /// Starts the random cycle by calling the front-idle end handler directly, so the first
        /// trigger comes after a front-range delay.
        /// </summary>
        private void SetPlayfulBehaviour()
        {
            // randomize idle
            AnimEvent_FrontIdleEnd();
        }

        private void SetBusyBehaviour()
        {
            // A single trigger with no delay is applied, and no follow-up is scheduled.
            _triggerHelper.ApplyHash(kIsRightIdleTriggerHash);
        }

        public void Disable()
        {
            // Pending triggers are stopped before the object is deactivated.
            _triggerHelper.StopSafe();
            gameObject.SetActive(false);
            _gum.Init(true, _gumStumpRoot, _gumGroundRoot);
        }

        public void TurnToFront()
        {
            _triggerHelper.ApplyHash(kIsTurningFrontTriggerHash);
        }

        public void FlyAway()
        {
            _triggerHelper.ApplyHash(kIsTakeoffTriggerHash);
        }

        public void OnKickEvent()
        {
            // Kicks get a reaction only in playful mode and while the owl is active: the talk
            // sound and a short wingbeat.
            if (_isPlayful
                && gameObject.activeSelf)
            {
                _talkPlayer.Play();
                _triggerHelper.ApplyHash(kIsWingBeatingShortTriggerHash);
            }
        }

        private void AnimEvent_TakeoffEnd()
        {
            // The owl moves under the non-kickable root and the speech bubble under the owl, so
            // the bubble travels with it during the flight.
            _transform.SetParent(_nonKickableRoot);
            _speechBubbleOwner.SetParent(_transform, true);
            // ugly & manual animation of single-clip tweens
            Vector2 from = _transform.position;
            Vector2 to = _flyAwayPoint.position;
            // The duration grows with distance so the speed stays constant. For example, a
            // distance of 1.7 at the default speed of 0.85 gives a 2 second tween. Using Vector2
            // ignores depth.
            float duration = Vector2.Distance(from, to) / _flyAwaySpeed;
            _transform.DOMove(to, duration)
                        .SetEase(_flyAwayCurve)
                        .OnComplete(() =>
                        {
                            // When the flight completes, the owl hides and the phrase await is
                            // marked ready.
                            gameObject.SetActive(false);
                            _phraseAwait.MarkAsReady();
                        });
        }

        private void AnimEvent_RightIdleEnd()
        {
            // In busy mode no follow-up trigger is scheduled.
            if (!_isPlayful)
            {
                return;
            }
            float delay = _rightIdleEndDelayRange.Random();
            _triggerHelper.ApplyHash(kRightTriggers, delay);
        }

        private void AnimEvent_FrontIdleEnd()
        {
            if (!_isPlayful)
            {
                return;
            }
            float delay = _frontIdleEndDelayRange.Random();
            _triggerHelper.ApplyHash(kFrontTriggers, delay);
        }

        private void AnimEvent_Wingbeat()
        {
            // Called from the animation, so the wingbeat sound lines up with the clip.
            _wingbeatPlayer.Play();
        }
    }
}
