/*
 * Drives the car presentation's audio and controller vibration from private, parameterless
 * AnimEvent_ handlers. StartPresentation only activates the parent object. AnimEvent_Hide ends the
 * sequence: it raises onPresentationEnd, deactivates this object and winds down the disco rays
 * sound.
 */
using System;
using DG.Tweening;
using DALRITRO.Utilities;

using UnityEngine;

namespace DALRITRO.Intro
{
    public class IntroCarPresentationController : MonoBehaviour
    {
        [SerializeField] private AudioSource _discoRaysSource;
        [SerializeField] private AudioSource _woodworkSource;
        [SerializeField] private AudioSource _blinkSource;
        [SerializeField] private AudioSource _rotationSource;
        [SerializeField] private AudioSource _explorationSource;

        public event Action onPresentationEnd;

        public void StartPresentation()
        {
            transform.parent.gameObject.SetActive(true);
        }

        private void AnimEvent_PlayWoodworkSound()
        {
            _woodworkSource.Play();
        }

        private void AnimEvent_PlayStarBlinkSound()
        {
            _blinkSource.Play();
        }

        private void AnimEvent_PlayCarRotationSound()
        {
            _rotationSource.Play();
        }

        private void AnimEvent_PlayDiscoExplosionSound()
        {
            _explorationSource.Play();
        }

        private void AnimEvent_PlayDiscoRaysSound()
        {
            // The disco rays sound starts silent and fades up to 0.6 over 0.5 s instead of
            // starting at full volume.
            _discoRaysSource.volume = 0;
            _discoRaysSource.Play();
            _discoRaysSource.DOFade(0.6f, 0.5f);
        }

        private void AnimEvent_Vibro()
        {
            UnityAutoSingleton<InputManager>.I.VibrateAllAssigned(1f, 0.2f, true);
        }

        private void AnimEvent_Hide()
        {
            // The end event is raised before deactivation, so listeners such as the car manager
            // run while this object is still active.
            DelegateUtility.InvokeSafe(onPresentationEnd);
            gameObject.SetActive(false);

            // The volume is first set to 0.14. After a 1 s delay it fades to 0 over 1.5 s, and
            // then the source is stopped.
            _discoRaysSource.volume = 0.14f;
            _discoRaysSource.DOFade(0, 1.5f).SetDelay(1).OnComplete(_discoRaysSource.Stop);
        }
    }
}
