/*
 * Turns particles that enter trigger colliders into collect counts. Init sizes a reusable buffer
 * to the particle system's maximum and registers the colliders of the VolcanoEjectionTrigger
 * singleton, if one exists, with the particle trigger module. When Unity reports trigger
 * particles, OnParticleTrigger ends the life of each entering particle and passes their number to
 * the callback last given to Refresh. Init must run before any trigger event, because the buffer
 * is created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.VolcanoesInternal {
  public class VolcanoEjection : MonoBehaviour {
    const QuestName kQuestName = QuestName.KC_Spices;

    [SerializeField] ParticleSystem         _particleSystem   = null;

    List<ParticleSystem.Particle> _triggeredParticles;

    System.Action<int> _onCollect;

    void OnParticleTrigger() {
      int particleCount = _particleSystem.GetTriggerParticles(
        ParticleSystemTriggerEventType.Enter, _triggeredParticles);

      for (int i = 0; i < particleCount; ++i) {
        ParticleSystem.Particle particle = _triggeredParticles[i];
        // Particle is a struct, so the changed copy must be written back into the list and then
        // pushed back to the system, or the particle keeps living.
        particle.remainingLifetime = 0f;

        _triggeredParticles[i] = particle;
      }

      _particleSystem.SetTriggerParticles(
        ParticleSystemTriggerEventType.Enter, _triggeredParticles);

      // Skips the callback when no particle entered, so the count passed on is always at least
      // one.
      if (particleCount > 0) {
        _onCollect(particleCount);
      }
    }

    public void Init() {
      int maxParticles = _particleSystem.main.maxParticles;
      // Giving the list a capacity equal to maxParticles up front means it does not have to grow
      // during trigger events.
      _triggeredParticles = new List<ParticleSystem.Particle>(maxParticles);

      ParticleSystem.TriggerModule triggerModule = _particleSystem.trigger;
      VolcanoEjectionTrigger volcanoEjectionTrigger =
        UnitySemiSingleton<VolcanoEjectionTrigger>.I;

      // Unity's boolean check on an object is false for a missing or destroyed trigger; then no
      // colliders are registered and no trigger events are sent.
      if (volcanoEjectionTrigger) {
        Collider2D[] colliders = volcanoEjectionTrigger.colliders;
        for (int i = 0, count = colliders.Length; i < count; ++i) {
          // Puts collider i into trigger slot i, replacing whatever the prefab had in those slots.
          triggerModule.SetCollider(i, colliders[i]);
        }
      }
    }

    public void Refresh(Action<int> onCollect) {
      _onCollect = onCollect;
    }
  }
}
