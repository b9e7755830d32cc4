/*
 * Red beam attack of the crow. Init links the damager's hit callback, ties the shock effect to the
 * race vehicle, spawns a row of beam particles and registers the animator ready callback. Run
 * starts a coroutine that triggers the attack animation and a delayed head turn, waits for both
 * the ready callback and that turn, switches the beam on while a second turn sweeps it and the
 * particles follow the ground, switches it off, turns the head back and calls Stop.
 */
using System.Collections;
using DG.Tweening;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;

namespace ALDAREX
{
    public class CrowBeamAttack : BaseCrowAttack
    {
        private const float kRaycastDistance = 5f;
        private static readonly int kAttackRedTriggerHash = Animator.StringToHash("AttackRed");        
        private static readonly Vector2 kVector2Down = Vector2.down;
        private static readonly Quaternion kQuaternionIdentity = Quaternion.identity;
        private const float kDefaultDuration = 5f;
        private const int kDefaultParticlesCount = 5;


        [SerializeField]
        private Transform _headRoot;

        [SerializeField]
        private Transform _particlesRoot;

        [SerializeField]
        private ParticleSystem _prefab;

        [SerializeField]
        private ALDAREX_BeamDamager _damager;

        [SerializeField]
        private ALDAREX_BeamShock _shock;

        [SerializeField]
        private ALDAREX_VehicleMaterialController _vehicleMaterialController;

        [SerializeField]
        private int _count = kDefaultParticlesCount;

        [SerializeField]
        private ALDAREX_BeamPreset _preset;        

        /// <summary>
        /// Emission module handles of the spawned particles; setting enabled on a stored copy still
        /// acts on its particle system, so SetParticlesState can toggle them without fetching them
        /// again.
        /// </summary>
        private ParticleSystem.EmissionModule[] _particleEmissions;

        private Transform[] _particlesTransforms;

        private bool _isReady;

        public override void Init(ALDAREX_Crow owner, System.Action<CrowAttackType> onMiss)
        {
            // base.Init must come first because InitStateMachineBehaviour reads the animator it
            // stores.
            base.Init(owner, onMiss);

            _damager.Init(OnVehicleHit);
            _vehicleMaterialController.state = ALDAREX_VehicleMaterialController.State.Simple;

            InitShock();
            InitParticles();
            InitStateMachineBehaviour();
        }

        protected override void RunInternal()
        {
            _vehicleMaterialController.state = ALDAREX_VehicleMaterialController.State.Masked;
            StartCoroutine(RunCoroutine());
        }

        protected override void StopInternal()
        {
            
        }

        protected override void InitType()
        {
            _type = CrowAttackType.Red;
        }

        private IEnumerator RunCoroutine()
        {
            // Cleared before triggering the animation so a flag left true by an earlier run cannot
            // skip the wait below.
            _isReady = false;
            _animator.SetTrigger(kAttackRedTriggerHash);

            // The prepare tween starts now, so its delay counts down while the animator reaches
            // the ready state; the loop waits for the ready callback and the next yield for the
            // tween, so the beam starts after whichever ends later.
            var prepareAwait = DoPrepareTurn();

            while(!_isReady)
            {
                yield return null;
            }

            yield return prepareAwait;

            SetBeamState(true);

            var attackTween = DoAttackTurn();

            // Runs once per frame until the attack tween completes or is killed (IsActive is false
            // once killed), re-placing the beam on the surface each frame.
            while(attackTween.IsActive() && !attackTween.IsComplete())
            {
                FollowSurface();
                yield return null;
            }

            SetBeamState(false);

            _animator.SetTrigger(kStopAttackTriggerHash);

            var normalAwait = DoNormalTurn();

            yield return normalAwait;

            Stop();
        }

        /// <summary>
        /// Casts from the head along down rotated by the head's world Z angle; a hit moves the
        /// particle root there, otherwise it stays put. Each particle is then re-sampled with the
        /// other Sample overload and its position written back.
        /// </summary>
        private void FollowSurface()
        {
            float angle = _headRoot.eulerAngles.z;
            var pos = (Vector2)_headRoot.position;
            var dir = kVector2Down;
            dir = dir.Rotate(angle);

            if(SurfaceHelper.Sample(ref pos, dir))
            {
                _particlesRoot.position = pos;
            }

            for(int i = 0, count = _particlesTransforms.Length; i < count; i++)
            {
                var t = _particlesTransforms[i];
                var p2 = (Vector2)t.position;
                SurfaceHelper.Sample(ref p2, true);
                t.position = p2;
            }
        }

        private YieldInstruction DoPrepareTurn()
        {
            var ease = _preset.prepareEase;
            var delay = _preset.prepareDelay;
            var duration = _preset.prepareDuration;
            var angle = _preset.prepareRotation;

            return _headRoot.DOLocalRotateQuaternion(angle, duration)
                .SetDelay(delay)
                .SetEase(ease)
                .WaitForCompletion();
        }

        /// <summary>
        /// Returns the tween itself rather than a yield instruction, so RunCoroutine can poll it
        /// and do work each frame.
        /// </summary>
        private Tween DoAttackTurn()
        {
            var ease = _preset.attackEase;
            var duration = _preset.attackDuration;
            var angle = _preset.attackRotation;

            return _headRoot.DOLocalRotateQuaternion(angle, duration)
                .SetEase(ease);
        }

        private YieldInstruction DoNormalTurn()
        {
            var ease = _preset.normalEase;
            var duration = _preset.normalDuration;

            // Turning to the identity local rotation undoes both earlier turns.
            return _headRoot.DOLocalRotateQuaternion(kQuaternionIdentity, duration)
                .SetEase(ease)
                .WaitForCompletion();
        }

        /// <summary>
        /// True enables the damager's collider, particle emission and the masked vehicle material
        /// together; false switches all three back.
        /// </summary>
        private void SetBeamState(bool state)
        {
            _damager.state = state;

            SetParticlesState(state);            

            if(state)
            {
                _vehicleMaterialController.state = ALDAREX_VehicleMaterialController.State.Masked;
            }
            else
            {
                _vehicleMaterialController.state = ALDAREX_VehicleMaterialController.State.Simple;
            }
        }

        private void SetParticlesState(bool state)
        {
            for(int i = 0, count = _particleEmissions.Length; i < count; i++)
            {
                _particleEmissions[i].enabled = state;
            }
        }

        private void OnVehicleHit()
        {
            // Recording the hit keeps Stop from reporting a miss for this run.
            _isVehicleHit = true;
            _shock.Run();
        }

        private void OnReady()
        {
            _isReady = true;
        }

        private void InitStateMachineBehaviour()
        {
            // Takes the animator's first behaviour of that type; if there is none, nothing ever
            // sets _isReady.
            var behaviour = _animator.GetBehaviour<CrowRedAttackReadyStateAnimatorBehaviour>();

            if(behaviour)
            {
                behaviour.Init(OnReady);
            }
        }

        private void InitParticles()
        {            
            var shapeModule = _prefab.shape;
            float radius = shapeModule.radius;

            _particlesTransforms = new Transform[_count];
            _particleEmissions = new ParticleSystem.EmissionModule[_count];

            for (int i = 0; i < _count; i++)
            {
                var particle = Instantiate(_prefab, _particlesRoot);
                var t = particle.transform;
                // Spaces particles one shape radius apart, centred on the root; with _count 5 and
                // radius r, i = 0..4 gives x = -2r, -r, 0, r, 2r.
                float x = radius * (i - (_count - 1f) * 0.5f);
                t.ReplaceLocalX(x);

                _particleEmissions[i] = particle.emission;
                _particlesTransforms[i] = t;
            }            
        }

        private void InitShock()
        {
            // The shock follows the vehicle held by the race manager.
            var vehicle = BaseRaceManager.I.vehicle;
            _shock.Init(vehicle);
        }
    }
}
