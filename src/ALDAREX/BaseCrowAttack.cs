/*
 * Base for one crow boss attack with a run and stop lifecycle. Run marks the attack running,
 * applies optional camera and movement presets to the owning crow, lowers this attack's future
 * probability and hands off to RunInternal. The subclass must later call Stop, which restores
 * those presets, makes the eye cry, reports a miss if no vehicle hit was recorded and then calls
 * StopInternal. Coroutines can yield on wait to block until Stop.
 */
using System;
using BitStrap;
using Common.Attributes;
using DALRITRO.Utilities;
using UnityEngine;

namespace ALDAREX
{
    public abstract class BaseCrowAttack : MonoBehaviour, IProbable
    {
        public class Wait : CustomYieldInstruction
        {
            private BaseCrowAttack _owner;

            public Wait(BaseCrowAttack owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Keeps a coroutine suspended while the owning attack's _isRunning flag is set, so
            /// yielding on wait resumes once Stop clears it.
            /// </summary>
            public override bool keepWaiting
            {
                get { return _owner._isRunning; }
            }
        }

        [SerializeField]
        [ReadOnly]
        private CrowAttackMode _mode = CrowAttackMode.Normal;

        [SerializeField]
        [NormalizedRange]
        private float _probability = 1f;

        [SerializeField]
        [NormalizedRange]
        private float _isFinalProbability = 1f;

        [SerializeField]
        [NormalizedRange]
        private float _isBannedProbability = 1f;

        [SerializeField]
        [Optional]
        protected ALDAREX_CrowCameraPreset _cameraPreset;

        [SerializeField]
        [Optional]
        protected ALDAREX_CrowMovementPreset _movementPreset;

        /// <summary>
        /// Multiplier on _probability, shrunk by the crow's attackProbabilityDecay on every Run;
        /// e.g. 1 with a decay of 0.5 gives 0.5 after one run and 0.25 after two, so repeated
        /// attacks grow rarer.
        /// </summary>
        private float _probabilityDecay = 1f;

        protected Wait _wait;

        protected static readonly int kStopAttackTriggerHash = Animator.StringToHash("StopAttack");

        protected Animator _animator;

        protected ALDAREX_Crow _owner;

        protected ALDAREX_CrowEye _eye;

        protected ALDAREX_ObstacleGenerator _obstacleGenerator;

        protected CrowAttackType _type;

        protected bool _isRunning;

        /// <summary>
        /// Set by subclasses when their damager hits the vehicle; Run clears it and Stop reads it
        /// to decide whether to report a miss.
        /// </summary>
        protected bool _isVehicleHit;

        private Action<CrowAttackType> _onMiss;

        public Wait wait
        {
            get { return _wait; }
        }

        public bool isRunning
        {
            get { return _isRunning; }
        }

        public float probability { get { return _probability * _probabilityDecay; } }

        public float isFinalProbability { get { return _isFinalProbability; } }

        public float isBannedProbability { get { return _isBannedProbability; } }

        public CrowAttackMode mode { get { return _mode; } }

        protected BaseCrowAttack()
        {
            // InitType runs here so _type is already set when Init picks the crow's eye by that
            // type.
            _wait = new Wait(this);
            InitType();
        }

        public virtual void Init(ALDAREX_Crow owner, Action<CrowAttackType> onMiss)
        {
            _owner = owner;
            _onMiss = onMiss;
            _animator = owner.animator;
            _eye = owner.GetEye(_type);
            _obstacleGenerator = owner.obstacleGenerator;
        }

        public void InitMode(CrowAttackMode mode)
        {
            _mode = mode;
        }

        [Button(ExecutionMode.Runtime)]
        public void Run()
        {
            // A second Run while running is ignored, so presets and the decay are applied once per
            // attack.
            if(_isRunning)
            {
                return;
            }

            _isRunning = true;
            _isVehicleHit = false;

            if(_cameraPreset != null)
            {
                _owner.SetCamera(_cameraPreset);
            }

            if(_movementPreset != null)
            {
                _owner.SetMovement(_movementPreset);
            }
            
            _probabilityDecay *= _owner.attackProbabilityDecay;

            RunInternal();
        }

        protected void Stop()
        {
            // Makes Stop effective once per Run; the preset resets below mirror exactly what Run
            // applied.
            if(!_isRunning)
            {
                return;
            }

            _isRunning = false;
            _eye.Cry();

            if(_cameraPreset != null)
            {
                _owner.ResetCamera();
            }

            if(_movementPreset != null)
            {
                _owner.ResetMovement();
            }

            // The miss check runs before StopInternal, using the hit flag gathered during this
            // run.
            CheckMiss();
            StopInternal();
        }

        void CheckMiss()
        {
            if (!_isVehicleHit)
            {
                _onMiss.InvokeSafe(_type);
                _isVehicleHit = false;
            }
        }

        protected abstract void InitType();
        protected abstract void RunInternal();
        protected abstract void StopInternal();
    }
}
