/*
 * Scrolling whale mirage. Init stores the preset and appear callback, keeps the animator off and
 * registers the parallax layer. Spawn enables the animator, starts the appearance and hiding
 * checks, fades ambient audio in and zooms out. When the appearance marker crosses the viewport's
 * middle, the Jump trigger fires and onAppear is called. When the hiding marker passes the left
 * edge, the object deactivates. Stop fades ambient audio out, zooms in and stops only the
 * appearance check.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

using DALRITRO.Utilities;

namespace Mirage {

    public class WhaleMirage : BaseScrollingMirage {

        [ SerializeField ]
        Transform _appearanceMarker = null;
        [ SerializeField ]
        Transform _hidingMarker = null;

        [ SerializeField ]
        Animator _animator = null;

        [ SerializeField ]
        AudioSource _ambientAudio = null;

        // Preset Accessors
        WhaleMiragePreset _preset = null;

        System.Action _onAppear = null;

        Tween _audioTween = null;

        Coroutine _appearanceCoroutine = null;
        
        static readonly int kJumpTriggerHash = Animator.StringToHash ( "Jump" );

        protected override BaseMiragePreset basePreset {
            get { return _preset; }
        }

        public void Init ( WhaleMiragePreset preset, System.Action onAppear ) {
            InitInternal ();
            _preset = preset;
            _onAppear = onAppear;
            
            _animator.enabled = false;
            
            if ( _parallaxLayer != null ) {
                UnitySemiSingleton <BaseRaceManager>.I.cameraParallax.Add ( _parallaxLayer );
            }
        }

        public override void Spawn ( Vector3 point ) {
            base.Spawn ( point );

            _animator.enabled = true;
            _appearanceCoroutine = StartCoroutine ( CheckAppearing () );

            StartCoroutine ( CheckHiding () );

            FadeInAmbient ();
            ZoomOut ();
        }

        public override void Stop () {
            FadeOutAmbient ();
            ZoomIn ();
            CoroutineUtility.StopCoroutineSafe ( this, ref _appearanceCoroutine );
            
            base.Stop ();
        }
        
        IEnumerator CheckAppearing () {
            while ( true ) {
                Vector3 markerPosition = _appearanceMarker.transform.position;
                Vector3 viewportPoint = _anchors.GetViewportPoint ( markerPosition );
                // Jump is set before onAppear is invoked, so listeners react after the animation
                // has been requested. The check runs once and ends.
                if ( viewportPoint.x < 0.5f ) {
                    _animator.SetTrigger ( kJumpTriggerHash );
                    
                    DelegateUtility.InvokeSafe ( _onAppear );
                    yield break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// This coroutine is not tracked, so Stop does not end it and it can still deactivate the
        /// object afterwards.
        /// </summary>
        IEnumerator CheckHiding () {
            while ( true ) {
                Vector3 markerPosition = _hidingMarker.position;
                Vector3 viewportPoint = _anchors.GetViewportPoint ( markerPosition );
                if ( viewportPoint.x < 0 ) {
                    break;
                }
                yield return null;
            }
            _gameObject.SetActive ( false );
        }
        
        /// <summary>
        /// The AudioSource's current volume is passed as the fade-in target, and the source starts
        /// playing immediately while the tween applies the delay. Each fade kills the previous
        /// tween, so a Stop during fade-in switches straight to fade-out.
        /// </summary>
        void FadeInAmbient () {
            float delay = _preset.ambientFadeInDelay;
            float duration = _preset.ambientFadeInDuration;
            float volume = _ambientAudio.volume;
            
            TweenUtility.KillSafe ( _audioTween );
            _audioTween = _ambientAudio.FadeIn ( duration, volume, delay );
            _ambientAudio.Play ();
        }
        
        void FadeOutAmbient () {
            float delay = _preset.ambientFadeOutDelay;
            float duration = _preset.ambientFadeOutDuration;

            TweenUtility.KillSafe ( _audioTween );
            _audioTween = _ambientAudio.FadeOut ( duration, delay );
        }
    }
}
