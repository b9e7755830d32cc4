/*
 * Plays the walkman handover. Present locks the kickable, shows the object and starts a coroutine
 * that waits, then shrinks and moves the walkman to a spot while its sound fades. Partway through,
 * the coroutine cross-fades the native sprites into the pixel one. When the move tween finishes,
 * the kickable is unlocked and the stored callback runs.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using System;
using System.Collections;
using UnityEngine;

namespace DALRITRO.Landings {

    public class STL_Walkman : MonoBehaviour {

        [SerializeField]
        private float _animationDelay = 2f;
        [SerializeField]
        private float _animationDuration = 3f;
        [SerializeField]
        private float _endSoundVolume = 0.1f;
        /// <summary>
        /// Fraction of the animation after which the sprite cross-fade starts.
        /// </summary>
        [SerializeField, NormalizedRange]
        private float _fadeAlphaNormStartTime = 0.5f;
        [SerializeField]
        private Transform _spot;
        [SerializeField]
        private Vector3 _endScale = new Vector3(0.01f, 0.01f, 1f);
        [SerializeField]
        private AudioSource _source;
        [SerializeField]
        private SpriteRenderer _pixelWalkmanRenderer;
        [SerializeField]
        private KickableMaster _kickable;
        [SerializeField]
        private SpriteRenderer[] _nativeWalkmanRenderers;

        private Action _onComplete;

        public void Present(Action onComplete) {
            // Each call replaces the stored callback.
            _onComplete = onComplete;
            _kickable.Init();
            _kickable.Lock();
            gameObject.SetActive(true);
            StartCoroutine(PresentCoroutine());
        }

        private IEnumerator PresentCoroutine() {
            yield return new WaitForSeconds(_animationDelay);
            FadeOutSound();
            TransformWalkman();
            // With the defaults 3 and 0.5, the fade starts 1.5 s into the move and lasts 1.5 s, so
            // it ends together with the move.
            float delay = _animationDuration * _fadeAlphaNormStartTime;
            float fadeDuration = _animationDuration - delay;
            yield return new WaitForSeconds(delay);
            FadeInPixelWalkman(fadeDuration);
            FadeOutNativeWalkman(fadeDuration);
        }

        private void TransformWalkman() {
            Transform walkman = transform;
            Vector3 spotPosition = _spot.position;
            walkman.DOScale(_endScale, _animationDuration);
            // Completion is tied to the move tween only; the scale tween has the same duration.
            walkman.DOMove(spotPosition, _animationDuration).OnComplete(OnWalkmanTransformationComplete);

        }

        private void OnWalkmanTransformationComplete() {
            _kickable.Unlock();
            DelegateUtility.InvokeSafe(_onComplete);
        }

        private void FadeInPixelWalkman(float duration) {
            _pixelWalkmanRenderer.DOFade(1f, duration);
        }

        private void FadeOutNativeWalkman(float duration) {
            int length = _nativeWalkmanRenderers.Length;
            for (int i = 0; i < length; i++) {
                _nativeWalkmanRenderers[i].DOFade(0f, duration);
            }
        }

        private void FadeOutSound() {
            // Volume fades to _endSoundVolume, not to zero, over the whole animation.
            _source.DOFade(_endSoundVolume, _animationDuration);
        }

    }

}
