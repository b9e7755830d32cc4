/*
 * Controls a tomb that opens with an animation and a camera shake. Init shows it already open when
 * the landing's challenge is complete. Pressing open raises onTombOpen, starts the opening
 * animation and shakes the camera. The end of the opening marks _phraseAwait as ready.
 */
using System;

using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class DDL_Tomb : MonoBehaviour
    {
        [SerializeField] private PhraseAwait _phraseAwait;
        [SerializeField] private Animator _animator;
        [SerializeField] private WunderCamera _wunderCamera;

        [Header("Camera shake")]
        [SerializeField] private int _shakeAmount = 6;
        [SerializeField] private float _shakeDuration = 6.0f;
        [SerializeField] private float _shakeRandomness = 60.0f;
        [SerializeField] private Vector2 _shakeForce = new Vector2(0.02f, 0.02f);

        private readonly int kOpenStateHash = Animator.StringToHash("open");
        private readonly int kIsOpeningTriggerHash = Animator.StringToHash("IsOpening");


        public event Action onTombOpen;


        public void Init()
        {
            var save = UnityAutoSingleton<SaveManager>.I.activeSlot;
            if (save.persistentBiomeData.dd.challenge.isComplete)
            {
                // Playing the open state directly skips the opening animation, so a completed
                // challenge shows the tomb open with no shake and no onTombOpen.
                _animator.Play(kOpenStateHash);
            }
        }

        [BitStrap.Button("Open tomb", BitStrap.ExecutionMode.Runtime)]
        public void OnOpenButtonPress()
        {
            DelegateUtility.InvokeSafe(onTombOpen);
            _animator.SetTrigger(kIsOpeningTriggerHash);
            ShakeCamera();
        }


        private void ShakeCamera()
        {
            _wunderCamera.shaker.Shake(_shakeForce, _shakeAmount, _shakeDuration, _shakeRandomness);
        }


        private void AnimEvent_OnOpeningEnd()
        {
            _phraseAwait.MarkAsReady();
        }
    }
}
