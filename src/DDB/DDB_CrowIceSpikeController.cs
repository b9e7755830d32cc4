/*
 * Runs the crow's ice spike attack. The distant spike layers shoot at once; after a delay, the
 * base controller's spike run starts and the particles play. Delay and duration come from the
 * assisted or normal timing sets, chosen by the assistance manager at the moment of each run. Init
 * must be called before Run, so that the manager and the vehicle target are set.
 */
namespace DDB {
    using System;
    using System.Collections;
    using Race.Common.Boss;
    using DALRITRO.Utilities;
    using UnityEngine;

    public class DDB_CrowIceSpikeController : BaseCrowIceSpikeController, IAttack {

        [HeaderAttribute("Timings")]
        [SerializeField]
        SpikesTimings _normalTimings;

        [SerializeField]
        SpikesTimings _assistedTimings;

        [HeaderAttribute("Other")]
        [SerializeField]
        DDB_DistantSpikesParticles _particles;

        [SerializeField]
        DDB_DistantSpikesLayer[] _spikeLayers;

        AssistanceManager _assistanceManager;

        public event Action onNoHit;

        public AttackWait wait => _wait;
        AttackWait _wait;

        public bool isRunning => _isRunning;

        /// <summary>
        /// Creates the wait object once per instance, so callers can yield on it until isRunning
        /// turns false.
        /// </summary>
        protected DDB_CrowIceSpikeController() {
            _wait = new AttackWait( this );
        }

        public void Init( BaseVehicleController vehicle ) {
            _assistanceManager = UnityAutoSingleton<AssistanceManager, UnityAutoSingleton.ImmortalAspect, AssistanceManager.ResourceAspect>.I;
            // onNoHit is passed as its current delegate value, so only handlers added before Init
            // reach the base controller.
            Init( vehicle.transform, onNoHit );
        }

        [BitStrap.Button( BitStrap.ExecutionMode.Runtime )]
        public void Run() {
            ShootDistantSpikes();
            StartCoroutine( ShootCoroutine() );
        }

        [BitStrap.Button( BitStrap.ExecutionMode.Runtime )]
        private void ShootDistantSpikes() {
            for ( int i = 0, n = _spikeLayers.Length; i < n; i++ ) {
                _spikeLayers[ i ].Shoot();
            }
        }

        private IEnumerator ShootCoroutine() {
            // Chosen on every run, so a change in assistance takes effect at the next attack.
            var timings = _assistanceManager.isAssistanceRequired ? _assistedTimings : _normalTimings;

            yield return new WaitForSeconds( timings.delay );
            Run( timings.duration );
            _particles.Shoot();
        }
    }
}
