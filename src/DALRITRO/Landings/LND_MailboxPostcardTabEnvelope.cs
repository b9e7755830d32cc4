/*
 * Plays the postcard envelope presentation in two stages. First a tween slides the envelope from
 * its start point to the center, and when the tween ends the animator is enabled to play the rest.
 * The callback given to StartPresentation runs when the animator reports a state exit to this
 * subscriber. CancelPresentation kills the tween, disables the animator and hides the object, so
 * the next presentation starts again from the start point.
 */
using System;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Landings
{
    public class LND_MailboxPostcardTabEnvelope : MonoBehaviour, IAnimatorStateExitSubscriber
    {
        [SerializeField]
        private Transform _centerPoint;
        [SerializeField]
        private float _moveToCenterDuration = 0.5f;
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private Image _previewImage;
        [SerializeField]
        private Image _bigImage;
        [SerializeField]
        private RectTransform _rootRect;
        [SerializeField]
        private RectTransform _initialPoint;


        private Tween      _moveTween;
        /// <summary>
        /// Kept until the next StartPresentation replaces it. It is not cleared after it runs, so
        /// every later state exit calls it again.
        /// </summary>
        private Action     _onPresentationComplete;


        public void Init(LND_PostcardPreset postcard)
        {
            _previewImage.sprite = postcard.previewSprite;
            _bigImage.sprite     = postcard.fullSizeSprite;
        }

        public void StartPresentation(Action onComplete)
        {
            _onPresentationComplete = onComplete;
            gameObject.SetActive(true);
            MoveToCenter();
        }
        public void CancelPresentation()
        {
            _moveTween.KillSafe();
            _animator.enabled = false;
            gameObject.SetActive(false);
        }


        private void MoveToCenter()
        {
            // The envelope is reset to the start point on every run, so an earlier cancelled run
            // cannot leave it halfway.
            _rootRect.position = _initialPoint.position;
            _rootRect.gameObject.SetActive(true);
            // The center's local position becomes the root rect's local target, which lines up
            // only when both share the same parent space.
            Vector3 localPosition = _centerPoint.localPosition;
            // The animator stays off until the slide completes, so the animated part cannot begin
            // before the envelope reaches the center.
            _moveTween = _rootRect
                .DOLocalMove(localPosition, _moveToCenterDuration)
                .OnComplete(() => { _animator.enabled = true; });
        }

        void IAnimatorStateExitSubscriber.OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _onPresentationComplete.InvokeSafe();
        }
    }
}
