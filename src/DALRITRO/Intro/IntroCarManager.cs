/*
 * Runs the intro car reveal. Init prepares the eclipse overlay and subscribes to the presentation
 * controller. StartPresentation fades the overlay to 1 over 0.3 s, and when that completes it
 * raises onPresentationStart, starts the car presentation and clears the overlay. When the
 * controller reports its end, the car shine object is enabled and onPresentationEnd is raised.
 */
using UnityEngine;

using System;

using DALRITRO.Utilities;
using DG.Tweening;

namespace DALRITRO.Intro
{
    public class IntroCarManager : MonoBehaviour
    {
        [SerializeField] private IntroCarPresentationController _carPresent;
        [SerializeField] private GameObject _carShining;
        [SerializeField] private UIEclipse _eclipse;

        public event Action onPresentationStart;
        public event Action onPresentationEnd;

        private void OnDestroy()
        {
            Unsubscribe();
        }

        public void Init()
        {
            _eclipse.Init();
            Subscribe();
        }

        public void StartPresentation()
        {
            OnBeforePresentation();
        }

        private void OnBeforePresentation()
        {
            _eclipse.To(1).During(0.3f).OnComplete(OnPresentation).RespectTimeScale().Fade();
        }

        private void OnPresentation()
        {
            DelegateUtility.InvokeSafe(onPresentationStart);

            _carPresent.StartPresentation();
            // The overlay fades back to 0 with zero duration, so the cover drops immediately once
            // the presentation object has been activated.
            _eclipse.To(0).During(0).RespectTimeScale().Fade();
        }

        private void OnAfterPresentation()
        {
            _carShining.SetActive(true);
            DelegateUtility.InvokeSafe(onPresentationEnd);
        }

        private void Subscribe()
        {
            _carPresent.onPresentationEnd += OnAfterPresentation;
        }

        private void Unsubscribe()
        {
            // The Unity null check covers a controller that is unassigned or already destroyed
            // when this object is torn down.
            if (null != _carPresent)
            {
                _carPresent.onPresentationEnd -= OnAfterPresentation;
            }
        }
    }
}
