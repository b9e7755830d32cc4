/*
 * In each trigger callback, reports how many particles entered a trigger to the bucket collisions
 * counter, skipping callbacks with none. It can also switch its trigger module off.
 */
using System.Collections.Generic;
using UnityEngine;

public class RME_YokeParticles : MonoBehaviour {
    #region Non-public fields
    [SerializeField] private ParticleSystem _particleSystem = null;

    [SerializeField] private RME_BucketCollisionsCounter _counter = null;

    /// <summary>
    /// The particle system refills this list on each callback, so no new list is made per call.
    /// </summary>
    private List<ParticleSystem.Particle> _enter = new List<ParticleSystem.Particle>();

    private int _enterCount = 0;
    #endregion

    #region Non-public methods
    private void OnParticleTrigger() {
        _enterCount = _particleSystem.GetTriggerParticles(ParticleSystemTriggerEventType.Enter, _enter);

        if (_enterCount > 0) {
            _counter.ParticleTrigger(_enterCount);
        }
    }
    #endregion

    #region Public methods
    public void DisableTriggerModule() {
        ParticleSystem.TriggerModule triggerModule = _particleSystem.trigger;
        triggerModule.enabled = false;
    }
    #endregion
}
