/*
 * Drives a flash attack by tweening a _FlashZ shader value across the dark and light materials
 * while ramping a flare factor on the lens flare materials. Init must run first: it wires the
 * damager, merges the material lists, registers the camera effectors, resets the shader values,
 * builds the cover pool and swaps the vehicle, pets and dark targets onto the foreground material.
 * Run plays a dangerous flash that spawns a cover ahead of the vehicle and arms the damager at the
 * hit. RunFinal waits on the mountain, then plays a harmless flash followed by the rays.
 */
namespace DDB {
    using System;
    using System.Collections;
    using DG.Tweening;
    using DALRITRO.Utilities;
    using UnityEngine;
    using WunderCameraExtra;

    public class DDB_FlashController : MonoBehaviour, IAttack {

        /// <summary>
        /// Property IDs are resolved once and reused by every SetFloat call inside the tweens.
        /// </summary>
        private static int kFlashZPropID = Shader.PropertyToID( "_FlashZ" );
        private static int kFlashFactorID = Shader.PropertyToID( "_FlashFactor" );
        private static int kFlashColorPropID = Shader.PropertyToID( "_Flash" );

        private const float kFlashFactorMin = 0f;
        private const float kFlashFactorMax = 1f;

        //-----------------------------------------------------------------------------
        // Inspector
        //-----------------------------------------------------------------------------
        [SerializeField]
        DDB_FlashDamager _damager;

        [SerializeField, Tooltip("Camera shaking for incoming blast")]
        WunderCameraShakeFloater _cameraFloater;

        [SerializeField, Tooltip("Camera shaking for blast hit")]
        WunderCameraShaker _cameraShaker;

        [SerializeField]
        WunderCameraShakerPreset _shakerPreset;

        [SerializeField]
        DDB_FlashSharedData _sharedData;

        [HeaderAttribute("Cover")]
        [SerializeField]
        Transform _coverRoot;

        [SerializeField]
        DDB_RoadStonesProxy _coverProxyPrefab;

        [HeaderAttribute("Final")]
        [SerializeField]
        DDB_Mountain _mountain;

        [SerializeField]
        DDB_FlashRays _rays;

        [HeaderAttribute("Materials")]
        [SerializeField]
        Material _foregroundMaterial;

        [SerializeField]
        Material[] _lightMaterials;

        [SerializeField]
        Material[] _darkMaterials;

        [SerializeField]
        Material[] _lensFlaresMaterials;

        [HeaderAttribute("Targets")]
        [SerializeField]
        Transform[] _darkTargets;

        [HeaderAttribute("Dynamic")]
        [SerializeField]
        float _startZ = 10f;

        [SerializeField]
        float _endZ = -10f;

        [SerializeField]
        float _middleZ;

        [SerializeField]
        EaseCurve _inEase = EaseCurve.Default;

        [SerializeField]
        EaseCurve _outEase = EaseCurve.Default;

        [SerializeField]
        float _inDuration = 1f;

        [SerializeField]
        float _delayDuration = 1f;

        [SerializeField]
        float _outDuration = 1f;

        [SerializeField]
        float _lensFlaresFadeOutDuration = 0.1f;

        [SerializeField]
        float _lensFlaresFadeInDuration = 0.5f;

        [HeaderAttribute( "Audio" )]
        [SerializeField]
        AudioSource _audio;

        [SerializeField]
        float _coverNormalSpeedDamping = 0.9f;

        /// <summary>
        /// The merged dark-then-light array built by InitMaterials; every _FlashZ write goes
        /// through it.
        /// </summary>
        Material[] _materials;
        Color[] _lightColors;

        ComponentPool<DDB_RoadStonesProxy> _coverProxyPool;

        BasePathGenerator _surfacePathGenerator;

        BaseVehicleController _vehicle;
        Transform _vehicleTransform;

        Tween _tween;

        public AttackWait wait => _wait;
        AttackWait _wait;

        public bool isRunning {
            get {
                return _isRunning;
            }
        }

        bool _isRunning;

        //-----------------------------------------------------------------------------
        // Life Cycle
        //-----------------------------------------------------------------------------
        protected DDB_FlashController() {
            // Created once per instance, so callers can always yield on the same wait object.
            _wait = new AttackWait( this );
        }

        /// <summary>
        /// Restores the start values on the materials, which would otherwise keep whatever the
        /// tween last wrote.
        /// </summary>
        private void OnDestroy() {
            TweenUtility.KillSafe( _tween, false );
            Clean();
        }

        private void OnValidate() {
            // Keeps the flare ramp no longer than the in phase, so the flare factor reaches its
            // maximum no later than the hit.
            _lensFlaresFadeOutDuration = Mathf.Min( _inDuration, _lensFlaresFadeOutDuration );
        }

        //-----------------------------------------------------------------------------
        // Public
        //-----------------------------------------------------------------------------
        public void Init( BaseVehicleController vehicle ) {
            _vehicle = vehicle;
            _vehicleTransform = vehicle.transform;

            _surfacePathGenerator = UnitySemiSingleton<BaseRaceManager>.I.worldBuilder.surfacePathGenerator;

            _damager.Init( vehicle );

            // InitMaterials must precede InitProps, because InitProps loops over the merged array.
            InitMaterials();
            InitColors();
            InitCamera();
            InitProps();
            InitPool();

            ReplacePetsMaterials();
            ReplaceVehicleMaterials();
            ReplaceDarkTargetMaterials();
        }

        [BitStrap.Button( BitStrap.ExecutionMode.Runtime )]
        public void Run() {
            RunInternal( true );
        }

        [BitStrap.Button( BitStrap.ExecutionMode.Runtime )]
        public void RunFinal() {
            StartCoroutine( RunFinalCoroutine() );
        }





        private IEnumerator RunFinalCoroutine() {
            // Marked as running before the wait, so callers yielding on wait also block while the
            // mountain is being killed.
            _isRunning = true;

            // Read before Kill and then yielded on, so the flash starts only after the mountain's
            // wait stops blocking.
            DDB_Mountain.Wait wait = _mountain.wait;
            _mountain.Kill();

            yield return wait;

            RunInternal( false );

            _rays.Flash();
        }

        /// <summary>
        /// Builds one sequence. The in tween moves _FlashZ from start to middle while the flares
        /// ramp up. After the delay, the out tween moves it from middle to end while the flares
        /// ramp back down.
        /// </summary>
        private void RunInternal( bool isDangerous ) {
            _isRunning = true;

            var materialCount = _materials.Length;
            var lensFlaresMaterialCount = _lensFlaresMaterials.Length;

            // zPos is shared by both position tweens; DOTween reads t3's start through its getter
            // when t3 starts, so the out phase continues from where t1 left off.
            var zPos = _startZ;
            var lensFlaresFactor = kFlashFactorMin;

            // Killing the previous sequence first stops two sequences from writing the same shader
            // properties.
            TweenUtility.KillSafe( _tween, false );

            var t1 = DOTween.To( () => zPos, ( x ) => {
                zPos = x;

                for ( int i = 0; i < materialCount; i++ ) {
                    _materials[ i ].SetFloat( kFlashZPropID, zPos );
                }
            }, _middleZ, _inDuration ).SetEase( _inEase ).OnStart( () => {
                _cameraFloater.enabled = true;
            } ).OnComplete( () => {
                Hit( isDangerous );
            } );

            // The flare factor goes from minimum to maximum with no ease, starting together with
            // the in tween.
            var t2 = DOTween.To( () => lensFlaresFactor, ( x ) => {
                lensFlaresFactor = x;

                for ( int i = 0; i < lensFlaresMaterialCount; i++ ) {
                    _lensFlaresMaterials[ i ].SetFloat( kFlashFactorID, lensFlaresFactor );
                }
            }, kFlashFactorMax, _lensFlaresFadeOutDuration );

            var t3 = DOTween.To( () => zPos, ( x ) => {
                zPos = x;

                for ( int i = 0; i < materialCount; i++ ) {
                    _materials[ i ].SetFloat( kFlashZPropID, zPos );
                }
            }, _endZ, _outDuration ).SetEase( _outEase ).OnStart( () => {
                _isRunning = false;

                _cameraFloater.enabled = false;
                _damager.state = false;

                if ( isDangerous && !_damager.isVehicleHit ) {
                    DelegateUtility.InvokeSafe( onNoHit );
                }
            } );

            var t4 = DOTween.To( () => lensFlaresFactor, ( x ) => {
                lensFlaresFactor = x;

                for ( int i = 0; i < lensFlaresMaterialCount; i++ ) {
                    _lensFlaresMaterials[ i ].SetFloat( kFlashFactorID, lensFlaresFactor );
                }
            }, kFlashFactorMin, _lensFlaresFadeInDuration );

            // With the defaults of 1 s in and 1 s delay, the out tweens start at 2 s, so _FlashZ
            // holds at the middle value for the delay.
            var t3delay = _delayDuration + _inDuration;

            _tween = DOTween.Sequence()
                .Insert( 0f, t1 )
                .Insert( 0f, t2 )
                .Insert( t3delay, t3 )
                .Insert( t3delay, t4 );

            // Only dangerous flashes spawn a cover ahead of the vehicle.
            if ( isDangerous ) {
                SpawnCover();
            }

            _audio.Play();
        }

        private void Hit( bool hasDamage ) {
            _sharedData.Hit();
            _cameraShaker.Shake( _shakerPreset, false );

            if ( hasDamage ) {
                _damager.state = true;
            }
        }

        private void ReplacePetsMaterials() {
            Race.MaterialReplacer.ReplacePetsMaterials( _foregroundMaterial );
        }

        private void ReplaceVehicleMaterials() {
            Race.MaterialReplacer.Replace( _vehicle, _foregroundMaterial );
        }

        private void ReplaceDarkTargetMaterials() {
            var count = _darkTargets.Length;
            for ( int i = 0; i < count; i++ ) {
                Race.MaterialReplacer.Replace( _darkTargets[ i ], _foregroundMaterial );
            }
        }

        private void SpawnCover() {
            var proxy = _coverProxyPool.Pop();

            var speed = _vehicle.normalSpeed;
            var position = _vehicleTransform.position;
            // Offsets by the damped distance the vehicle covers during the in phase: normalSpeed
            // 10, damping 0.9 and a 1 s in phase give 9 units ahead on x.
            var offset = speed * _coverNormalSpeedDamping * this._inDuration;
            position.x += offset;

            proxy.OnSpawn( position, _surfacePathGenerator );
        }

        #region Init
        private void InitCamera() {
            var camera = UnitySemiSingleton<BaseRaceManager>.I.camera;
            camera.AddEffector( _cameraFloater );
            camera.AddEffector( _cameraShaker );

            // Registered but disabled until the in phase starts, so the incoming-blast shake runs
            // only during a flash.
            _cameraFloater.enabled = false;
        }

        private void InitPool() {
            _coverProxyPool = new ComponentPool<DDB_RoadStonesProxy>( 1, _coverProxyPrefab, _coverRoot, null );
        }

        /// <summary>
        /// Dark materials fill the front of the merged array and light ones follow, so one loop
        /// updates both.
        /// </summary>
        private void InitMaterials() {
            var darkCount = _darkMaterials.Length;
            var lightCount = _lightMaterials.Length;
            var count = darkCount + lightCount;
            _materials = new Material[ count ];
            _darkMaterials.CopyTo( _materials, 0 );
            _lightMaterials.CopyTo( _materials, darkCount );
        }

        private void InitColors() {
            var count = _lightMaterials.Length;
            _lightColors = new Color[ count ];

            for ( int i = 0; i < count; i++ ) {
                var material = _lightMaterials[ i ];
                _lightColors[ i ] = material.GetColor( kFlashColorPropID );
            }
        }

        /// <summary>
        /// Resets every material to the start position and every flare factor to its minimum; Clean
        /// reuses this on destroy.
        /// </summary>
        private void InitProps() {
            for ( int i = 0, n = _materials.Length; i < n; i++ ) {
                _materials[ i ].SetFloat( kFlashZPropID, _startZ );
            }

            for ( int i = 0, n = _lensFlaresMaterials.Length; i < n; i++ ) {
                _lensFlaresMaterials[ i ].SetFloat( kFlashFactorID, kFlashFactorMin );
            }
        }

        #endregion Init

        private void Clean() {
            InitProps();
        }

        #region IAttack

        /// <summary>
        /// Raised at the start of the out phase when a dangerous flash did not hit the vehicle.
        /// </summary>
        public Action onNoHit;

        #endregion
    }

}
