/*
 * Runs one mirage event. Init fetches the race manager's camera, world builder, UI and audio,
 * wires the trigger to RunMirage, and instantiates the mirage prefab when the trigger reports it
 * as possible. When the trigger fires, a coroutine spawns the mirage at a point derived from a
 * camera anchor. It then switches gameplay generators and UI off, makes the vehicle invulnerable
 * and fades race music out. It waits on the mirage's wait object, then reverses those steps. The
 * non-generic base keeps the running flag and the onRun/onEnd events, and the generic subclass
 * binds the concrete mirage, preset and trigger types.
 */
using System.Collections;
using UnityEngine;

using DALRITRO.Utilities;

using WunderCameraExtra;

namespace Mirage {

    public abstract class BaseMirageController : MonoBehaviour {
        /// <summary>
        /// Distance past the camera's right anchor x. Mushrooms and obstacles beyond that x are
        /// hidden or cancelled when gameplay is disabled.
        /// </summary>
        protected const float kMomentOffset = 0.5f;

        [ SerializeField ]
        protected Transform _spawnRoot = null;
        [ SerializeField ]
        protected BasePathGenerator _masterPathGenerator = null;
        
        bool _isRunning = false;

        public event System.Action onRun = null;
        public event System.Action onEnd = null;

        public bool isRunning {
            get { return _isRunning; }
        }

        protected WunderCamera _camera = null;
        protected WunderCameraAnchors _cameraAnchors = null;
        protected BaseRaceManager _manager = null;
        protected WorldBuilder _worldBuilder = null;
        protected RaceUIController _uiController = null;
        protected BaseRaceAudioController _audioController = null;
        protected BasePathGenerator _surfacePathGenerator = null;
        
        public abstract BaseMirageTrigger trigger { get; }
        protected abstract Vector3 spawnPoint { get; }

        protected abstract void InitTrigger ();
        
        /// <summary>
        /// Requires a BaseRaceManager semi-singleton. All references must be cached before
        /// InitTrigger, and the trigger must be initialised before InstantiateMirageIfRequired asks
        /// whether the mirage is possible.
        /// </summary>
        public void Init () {
            _manager = UnitySemiSingleton <BaseRaceManager>.I;
            _camera = _manager.camera;
            _cameraAnchors = _camera.anchors;
            _worldBuilder = _manager.worldBuilder;
            _uiController = _manager.uiController;
            _audioController = _manager.audioController;
            _surfacePathGenerator = _worldBuilder.surfacePathGenerator;
            
            InitTrigger ();
            InstantiateMirageIfRequired ();
        }

        protected abstract void InstantiateMirage ();

        void InstantiateMirageIfRequired () {
            if ( trigger.isPossible ) {
                InstantiateMirage ();
            }
        }
        
        /// <summary>
        /// The flag is set before listeners are invoked, so onRun handlers see isRunning true and
        /// onEnd handlers see it false.
        /// </summary>
        protected void RaiseOnRun () {
            _isRunning = true;
            DelegateUtility.InvokeSafe ( onRun );
        }
        
        protected void RaiseOnEnd () {
            _isRunning = false;
            DelegateUtility.InvokeSafe ( onEnd );
        }
    }
    
    /// <summary>
    /// M is the mirage prefab type, P its preset and T its trigger. Subclasses add their own start
    /// and end work around the base steps.
    /// </summary>
    public abstract class BaseMirageController <M, P, T> : BaseMirageController 
    where M : BaseMirage where P : BaseMiragePreset where T : BaseMirageTrigger, new () {

        [ SerializeField ]
        protected M _prefab = null;
        
        [ SerializeField ]
        protected P _preset = null;
        
        [ SerializeField ]
        protected T _trigger = null;

        protected M _mirage = null;
        
        /// <summary>
        /// End callback returned by the trigger's Activate. It is invoked first thing in EndMirage.
        /// </summary>
        System.Action _onEndTrigger = null;

        public override BaseMirageTrigger trigger {
            get { return _trigger; }
        }
        
        protected virtual WunderCamera.Anchor anchorPosition {
            get { return WunderCamera.Anchor.Right; }
        }

        /// <summary>
        /// Reads _mirage, so it is only valid after InstantiateMirage. Worked example: right anchor
        /// (10, 2) with preset offset (1, 0.5), no master path generator and no parallax layer
        /// gives (11, 2.5). Then offset.y is added again, giving (11, 3).
        /// </summary>
        protected override Vector3 spawnPoint {
            get {
                Vector3 offset = _preset.offset;
                Vector2 anchorPosition = _cameraAnchors [ this.anchorPosition ] + offset;
                
                if ( _masterPathGenerator ) {
                    _masterPathGenerator.SampleDeep ( ref anchorPosition, true );
                }

                var parallaxLayer = _mirage.parallaxLayer;
                if ( parallaxLayer != null ) {
                    anchorPosition.y += parallaxLayer.GetParallaxOffsetY ( anchorPosition.y );
                }
                
                anchorPosition.y += offset.y;
                return anchorPosition;
            }
        }

        protected virtual void OnDestroy () {
            ClearTrigger ();
        }
        
        /// <summary>
        /// Activate is called only when the trigger is possible. Otherwise _onEndTrigger stays null
        /// and EndMirage's invoke does nothing.
        /// </summary>
        protected override void InitTrigger () {
            _trigger.Init ( RunMirage );
            if ( _trigger.isPossible ) {
                _onEndTrigger = _trigger.Activate ();
            }
        }

        protected override void InstantiateMirage () {
            _mirage = Instantiate ( _prefab, _spawnRoot );
        }

        protected void RunMirage () {
            StartCoroutine ( MirageCoroutine () );
        }

        protected virtual void StartMirage ( Vector3 point ) {
            RaiseOnRun ();

            DisableGameplay ();
            FadeRaceThemesOut ();
            
            _mirage.Spawn ( point );
        }

        protected virtual void EndMirage () {
            DelegateUtility.InvokeSafe ( _onEndTrigger );
            _mirage.Stop ();
            
            EnableGameplay ();
            FadeRaceThemesIn ();
            
            RaiseOnEnd ();
        }
        
        /// <summary>
        /// The spawn point is read once at start, and the trigger is cleared before waiting.
        /// EndMirage runs only after the mirage's wait object completes. If the coroutine stops
        /// early, for example because this object is deactivated or destroyed, EndMirage and the
        /// gameplay restore are skipped.
        /// </summary>
        protected virtual IEnumerator MirageCoroutine () {
            StartMirage ( spawnPoint );
            ClearTrigger ();
            yield return _mirage.wait;
            EndMirage ();
        }
        
        /// <summary>
        /// Only mushrooms beyond the given x are hidden, so those already on screen stay. The
        /// generator is then disabled until EnableGameplay turns it back on.
        /// </summary>
        void PrepareMushrooms ( float moment ) {
            BaseMushroomGenerator mushroomGenerator = _worldBuilder.mushroomGenerator;
            mushroomGenerator.HideUsualMushroomsAfter ( moment );
            mushroomGenerator.HideRainyMushroomsAfter ( moment );
            
            mushroomGenerator.enabled = false;
        }
        
        void DisableDecorationGeneration () {
            DecorationGenerator [] decorationGenerators = _worldBuilder.decorationGenerators;
            for ( int i = 0, c = decorationGenerators.Length; i < c; i++ ) {
                decorationGenerators [i].enabled = false;
            }
        }
        
        void EnableDecorationGeneration () {
            DecorationGenerator [] decorationGenerators = _worldBuilder.decorationGenerators;
            for ( int i = 0, c = decorationGenerators.Length; i < c; i++ ) {
                decorationGenerators [i].enabled = true;
            }
        }

        /// <summary>
        /// Example: with the right anchor at x = 40, the moment is 40.5. Mushrooms and obstacles
        /// from there on are removed, while ones already in view remain, and the vehicle becomes
        /// invulnerable for the whole mirage.
        /// </summary>
        protected void DisableGameplay () {
            _worldBuilder.powerupGenerator.enabled = false;
            _worldBuilder.obstacleGenerator.enabled = false;
            _uiController.HideUI ( false );
            
            float moment = _camera.anchors [ WunderCamera.Anchor.Right ].x + kMomentOffset;
            PrepareMushrooms ( moment );
            
            DisableDecorationGeneration ();

            BaseObstacle.CancelAllAfter ( moment, true );
            _manager.vehicle.isInvulnerable = true;
        }
        
        /// <summary>
        /// Generators and UI are re-enabled, but mushrooms hidden and obstacles cancelled in
        /// DisableGameplay are not restored here.
        /// </summary>
        protected void EnableGameplay () {
            _manager.vehicle.isInvulnerable = false;
            _worldBuilder.powerupGenerator.enabled = true;
            _worldBuilder.obstacleGenerator.enabled = true;
            _worldBuilder.mushroomGenerator.enabled = true;

            EnableDecorationGeneration ();

            _uiController.ShowUI ( false );
        }

        /// <summary>
        /// Fades theme volume to 0 using the preset's delay and duration. It is skipped when the
        /// manager has no audio controller. FadeRaceThemesIn mirrors this with a target of 1.
        /// </summary>
        protected void FadeRaceThemesOut () {
            float delay = _preset.themeFadeOutDelay;
            float duration = _preset.themeFadeOutDuration;
            if ( null != _audioController ) {
                _audioController.FadeThemesVolume ( 0f, duration, delay );
            }
        }

        protected void FadeRaceThemesIn () {
            float delay = _preset.themeFadeInDelay;
            float duration = _preset.themeFadeInDuration;
            if ( null != _audioController ) {
                _audioController.FadeThemesVolume ( 1f, duration, delay );
            }
        }
        
        /// <summary>
        /// The span starts at the spawn x and runs for the preset length. Example: spawn x 100 with
        /// length 30 gives every subordinate 100 to 130.
        /// </summary>
        protected void BeginSubordinates ( BaseMirageSubordinate [] subordinates, Vector3 point ) {
            float mirageBegin = point.x;
            float mirageEnd = mirageBegin + _preset.length;

            for ( int i = 0, c = subordinates.Length; i < c; i++ ) {
                subordinates [ i ].OnMirageBegin ( mirageBegin, mirageEnd );
            }
        }
        
        protected void EndSubordinates ( BaseMirageSubordinate [] subordinates ) {
            for ( int i = 0, c = subordinates.Length; i < c; i++ ) {
                subordinates [ i ].OnMirageEnd ();
            }
        }
        
        void ClearTrigger () {
            if ( null != _trigger ) {
                _trigger.Clear ();
            }
        }
    }
}
