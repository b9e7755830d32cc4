/*
 * Plays one pooled meteorite that loops: each animation cycle gets a new random position and
 * speed. When the explosion frame is reached, the meteorite shakes the camera and vibrates the
 * device, scaled by how close it is to the cliffs and to the camera. OnInstantiate caches the
 * camera shaker, anchors, animator and particle modules. The controller then calls Init and
 * Randomize after each pop. The animation drives the rest through two event methods.
 */
using UnityEngine;
using DALRITRO.Utilities;
using SC.Math;
using WunderCameraExtra;

namespace Decorations.WallSplit
{
    public class ValleyWallSplitMeteorite : Poolable<ValleyWallSplitMeteorite>
    {
        protected const float kScreenMiddle = 0.5f;

        /// <summary>
        /// Hashed once so each SetFloat call avoids a string lookup.
        /// </summary>
        private static int kSpeedFloatHash = Animator.StringToHash("Speed");

        [SerializeField]
        private Transform _root;

        [SerializeField]
        private Transform _marker;

        /// <summary>
        /// Init replaces whatever is assigned here with the controller's shared explosion
        /// controller.
        /// </summary>
        [SerializeField]
        private ValleyWallSplitMeteoriteExplosionController _explosionController;

        private GameObject _gameObject;

        private Transform _leftCliff;
        private Transform _rightCliff;

        private WunderCameraShaker _shaker;
        private WunderCameraAnchors _anchors;

        private Animator _animator;

        private ParticleSystem[] _particles;

        private ParticleSystem.MainModule[] _particleMains;

        private Vector2 _minPoint;
        private Vector2 _maxPoint;

        private ValleyWallSplitDecorationPreset _preset;

        private float _explosionMaxVolume;

        public override void OnInstantiate ()
        {
            base.OnInstantiate();

            _gameObject = gameObject;

            var camera = BaseRaceManager.I.camera;
            _shaker = camera.shaker;
            _anchors = camera.anchors;

            _animator = GetComponent<Animator>();

            InitParticles();
        }

        public override void OnPop ()
        {
            _gameObject.SetActive(true);
        }

        public override void OnPush ()
        {
            _gameObject.SetActive(false);
        }

        public void Init (Vector2 minPoint, Vector2 maxPoint, ValleyWallSplitDecorationPreset preset, ValleyWallSplitMeteoriteExplosionController explosionController, Transform leftCliff, Transform rightCliff)
        {
            _minPoint = minPoint;
            _maxPoint = maxPoint;
            _preset = preset;
            // Every meteorite from one controller shares one explosion controller, so they compete
            // for its audio players.
            _explosionController = explosionController;
            _leftCliff = leftCliff;
            _rightCliff = rightCliff;
        }

        public void Randomize ()
        {
            float meteoriteSpeed = _preset.meteoriteSpeedRange.Random();
            Vector2 point = new Vector2(
                                Random.Range(_minPoint.x, _maxPoint.x),
                                Random.Range(_minPoint.y, _maxPoint.y));
            // The position is picked uniformly in the box between the two corner points, in the
            // root's local space.
            _root.localPosition = point;
            _animator.SetFloat(kSpeedFloatHash, meteoriteSpeed);
            for (int i = 0, pCount = _particleMains.Length; i < pCount; i++) {
                var main = _particleMains[i];
                // MainModule is a struct, but it forwards to the particle system, so setting
                // simulationSpeed on the copy still changes the live system.
                main.simulationSpeed = meteoriteSpeed;
            }
        }

        private void InitParticles ()
        {
            _particles = GetComponentsInChildren<ParticleSystem>();
            int count = _particles.Length;
            _particleMains = new ParticleSystem.MainModule[count];
            for (int i = 0; i < count; i++) {
                _particleMains[i] = _particles[i].main;
            }
        }

        //Animation Events

        private void AnimEvent_End ()
        {
            // Called by an animation event at the end of the clip, so each cycle starts with a new
            // position and speed.
            Randomize();
        }

        private void AnimEvent_Explosion ()
        {
            var vibrationPreset = _preset.meteoriteVibrationPreset;
            var shackerPreset = _preset.meteroriteCameraShakerPreset;
            var shakeCliffCurve = _preset.meteoriteShakeCliffFactorCurve;
            var shakeCameraCurve = _preset.meteoriteShakeCameraFactorCurve;

            float cameraAnchorLeftX = _anchors[WunderCamera.Anchor.Left].x;
            float cameraWidth = _anchors[WunderCamera.Anchor.Right].x - cameraAnchorLeftX;
            float cliffLeftX = _leftCliff.position.x;
            float cliffRightX = _rightCliff.position.x;
            // This is not a width: it is the left cliff's x minus the camera width. With cliffs at
            // 0 and 20 and a camera 10 wide, the camera range runs from -10 to 20.
            float cliffWidth = cliffLeftX - cameraWidth;
            float meteoriteX = _marker.position.x;

            // Both factors go through MathExt.InverseLerp with the preset's shake curves: one
            // along the meteorite's x between the cliffs, one along the camera's left edge.
            var tByCliff = MathExt.InverseLerp(cliffLeftX, cliffRightX, meteoriteX, shakeCliffCurve);
            var tByCamera = MathExt.InverseLerp(cliffWidth, cliffRightX, cameraAnchorLeftX, shakeCameraCurve);

            var tFactor = tByCliff * tByCamera;

            // If either factor is 0 or less, the whole explosion is skipped, including its sound
            // and volume effect.
            if (tFactor > 0f) {
                _explosionController.Play();
                _shaker.Shake(shackerPreset, tFactor);
                VibrationHelper.Vibrate(vibrationPreset, tFactor);
            }
        }
    }
}
