/*
 * The flying witch doctor pose. FlyIdle registers it as a speaker and shows it. FlyAway speeds up
 * the wings and tweens it to the fly-away point, then disables it and marks the awaited phrase as
 * ready.
 */
using DG.Tweening;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class RML_WitchDoctorFly : RML_WitchDoctorBase
    {
        private static readonly int kWingSpeedFloatHash = Animator.StringToHash("WingSpeed");
        [SerializeField] private float _wingsAnimationSpeed = 2;
        [SerializeField] private PhraseAwait _flyAwait;
        [SerializeField] private Transform _flyAwayPoint;
        [SerializeField] private float _flySpeed = 0.3f;
        [SerializeField] private Ease _flyEase = Ease.InSine;
        [SerializeField] private BaseAudioClipPlayer _wingbeatPlayer;

        public void FlyIdle()
        {
            AddSpeaker();
            gameObject.SetActive(true);
        }

        public void FlyAway()
        {
            _animator.SetFloat(kWingSpeedFloatHash, _wingsAnimationSpeed);
            var t = transform;
            var from = (Vector2) t.localPosition;
            var to = (Vector2) _flyAwayPoint.localPosition;
            // The duration keeps the speed constant: a distance of 0.6 at speed 0.3 takes 2
            // seconds.
            var duration = Vector2.Distance(from, to) / _flySpeed;
            t.DOLocalMove(to, duration)
                .SetEase(_flyEase)
                .OnComplete(OnFlyAwayComplete);
        }

        private void OnFlyAwayComplete()
        {
            Disable();
            _flyAwait.MarkAsReady();
        }

        /// <summary>
        /// Plays the wingbeat sound; its name marks it as an animation event target.
        /// </summary>
        private void AnimEvent_Wings()
        {
            _wingbeatPlayer.Play();
        }
    }
}
