/*
 * Scrolling mirage that must be given its preset and appear callback by Init before Spawn. Init
 * also puts one material on every child sprite and particle renderer, caches windy weather and
 * registers the parallax layer. Spawn enables the animator, fires Run, zooms out, turns wind off
 * and starts two per-frame checks. One calls onAppear when the appearance marker crosses the
 * viewport's middle, and the other deactivates the object when the hiding marker passes the left
 * edge. An animation event later turns wind back on.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

using DALRITRO.Utilities;

using Weather;

namespace Mirage {

    public class PuyaMirage : BaseScrollingMirage {

        [ SerializeField ]
        Transform _appearanceMarker = null;
        [ SerializeField ]
        Transform _hidingMarker = null;

        [ SerializeField ]
        Animator _animator = null;
        
        [ SerializeField ]
        Material _material = null;

        // Preset Accessors
        PuyaMiragePreset _preset = null;

        System.Action _onAppear = null;

        Tween _audioTween = null;

        Coroutine _appearanceCoroutine = null;
        
        // Weather Controllers,
        Windy _windyWeather = null;
        
        static readonly int kRunTriggerHash = Animator.StringToHash ( "Run" );

        protected override BaseMiragePreset basePreset {
            get { return _preset; }
        }

        protected override float completionMarkerTarget {
            get { return 0.5f; }
        }
        
        public void Init ( PuyaMiragePreset preset, System.Action onAppear ) {
            InitInternal ();
            _preset = preset;
            _onAppear = onAppear;
            
            // A disabled Animator does not update, so the prefab holds its initial pose until
            // Spawn enables it.
            _animator.enabled = false;
            
            InitMaterial ();
            InitWeather ();
            
            if ( _parallaxLayer != null ) {
                UnitySemiSingleton <BaseRaceManager>.I.cameraParallax.Add ( _parallaxLayer );
            }
        }

        public override void Spawn ( Vector3 point ) {
            base.Spawn ( point );

            _animator.enabled = true;
            _appearanceCoroutine = StartCoroutine ( CheckAppearing () );

            StartCoroutine ( CheckHiding () );
            
            ZoomOut ();
            
            SetWindyWeatherState ( false );

            _animator.SetTrigger ( kRunTriggerHash );
        }

        public override void Stop () {
            ZoomIn ();
            // Only the appearance check is stopped. CheckHiding is not tracked, so it keeps
            // running and can still deactivate the object after Stop.
            CoroutineUtility.StopCoroutineSafe ( this, ref _appearanceCoroutine );
            
            base.Stop ();
        }
        
        IEnumerator CheckAppearing () {
            while ( true ) {
                Vector3 markerPosition = _appearanceMarker.transform.position;
                Vector3 viewportPoint = _anchors.GetViewportPoint ( markerPosition );
                // Viewport x 0.5 is the screen's horizontal middle. Example: a marker at 0.6 keeps
                // the loop waiting, and at 0.49 onAppear fires once and the coroutine ends.
                if ( viewportPoint.x < 0.5f ) {
                    DelegateUtility.InvokeSafe ( _onAppear );
                    yield break;
                }
                yield return null;
            }
        }

        IEnumerator CheckHiding () {
            while ( true ) {
                Vector3 markerPosition = _hidingMarker.position;
                Vector3 viewportPoint = _anchors.GetViewportPoint ( markerPosition );
                // A negative viewport x means the marker is left of the screen's edge.
                if ( viewportPoint.x < 0 ) {
                    break;
                }
                yield return null;
            }
            _gameObject.SetActive ( false );
        }
        
        void InitMaterial () {
            // Passing true includes inactive children, so renderers that appear later already have
            // the material.
            SpriteRenderer [] renderers = GetComponentsInChildren <SpriteRenderer> ( true );
            for ( int i = 0, c = renderers.Length; i < c; i++ ) {
                renderers [i].material = _material;
            }
            
            ParticleSystemRenderer [] particlesRenderers = GetComponentsInChildren <ParticleSystemRenderer> ( true );
            for ( int i = 0, c = particlesRenderers.Length; i < c; i++ ) {
                particlesRenderers [i].material = _material;
            }
        }
        
        void InitWeather () {
            WeatherController weatherController = UnitySemiSingleton <BaseRaceManager>.I.weatherController;
            _windyWeather = weatherController.Get ( WeatherType.Windy ) as Windy;
        }
        
        /// <summary>
        /// The direction is set only when turning wind on; turning it off leaves the direction as
        /// it was. Nothing happens when no Windy weather was found in InitWeather.
        /// </summary>
        void SetWindyWeatherState ( bool state ) {
            if ( null != _windyWeather ) {
                if ( state ) {
                    _windyWeather.direction = Windy.Direction.InYourButt;
                }
                _windyWeather.state = state;
            }
        }

        /// <summary>
        /// Called by name from an animation event, turning back on the wind that Spawn switched
        /// off.
        /// </summary>
        void AnimEvent_OnWind () {
            SetWindyWeatherState ( true );
        }
    }
}
