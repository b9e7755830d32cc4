/*
 * Plays jump particle effects on the surfaces a vehicle is touching. The constructor wraps each
 * effect object into an Effect that caches its particle systems, including inactive children. Play
 * reads the surface angle and middle point from the probe. For each surface the contact reporter
 * lists, it picks the effect for that surface's particle type and moves and plays it. The DEFAULT
 * entry is the fallback when the type has no effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehicleJumpEffectController
{
    private Dictionary<SurfaceParticlesType, Effect> _effects;

    private SurfaceContactReporter _contactReporter;

    private SurfaceProbeController _surfaceProbeController;


    public VehicleJumpEffectController
    (
        SurfaceContactReporter contactReporter,
        SurfaceProbeController surfaceProbeController,
        Dictionary<SurfaceParticlesType, GameObject> effectObjects
    )
    {
        _contactReporter = contactReporter;
        _surfaceProbeController = surfaceProbeController;

        InitEffects(effectObjects);
    }


    public void Play()
    {
        // surfaceAngle is converted from radians, so the effects tilt with the ground under the
        // vehicle.
        float zAngle = _surfaceProbeController.surfaceAngle * Mathf.Rad2Deg;
        var xyRotation = Quaternion.Euler(0f, 0f, zAngle);
        Vector3 zeroIndentPosition = _surfaceProbeController.middlePoint;

        // Each contacting surface triggers its own effect. Two surfaces of the same type reuse one
        // Effect, so it is repositioned and restarted twice at the same point.
        using (var surfacesEnumerator = _contactReporter.surfaces.GetEnumerator())
        {
            while (surfacesEnumerator.MoveNext())
            {
                BaseSurface surface = surfacesEnumerator.Current;
                SurfaceParticlesType particlesType = surface.particlesType;

                Effect effect = GetEffect(particlesType);
                // A null effect, for NONE or when neither the type nor DEFAULT is present, is
                // skipped.
                effect?.Play(zeroIndentPosition, xyRotation);
            }
        }
    }


    private void InitEffects(Dictionary<SurfaceParticlesType, GameObject> effectObjects)
    {
        int length = effectObjects.Count;
        _effects = new Dictionary<SurfaceParticlesType, Effect>(length);

        foreach (KeyValuePair<SurfaceParticlesType, GameObject> pair in effectObjects)
        {
            SurfaceParticlesType particlesType = pair.Key;
            GameObject gameObject = pair.Value;
            _effects.Add(particlesType, new Effect(gameObject));
        }
    }

    /// <summary>
    /// For NONE the lookup is skipped and null is returned. For a type without an entry the DEFAULT
    /// entry is used, and if that is missing too the result stays null.
    /// </summary>
    private Effect GetEffect(SurfaceParticlesType type)
    {
        Effect effect = null;
        bool hasEffect = (SurfaceParticlesType.NONE != type);
        if (hasEffect && !_effects.TryGetValue(type, out effect))
        {
            _effects.TryGetValue(SurfaceParticlesType.DEFAULT, out effect);
        }

        return effect;
    }


    /// <summary>
    /// Wraps one pooled effect object; the same instance is moved and replayed each time instead of
    /// spawning new ones.
    /// </summary>
    private class Effect
    {
        private Transform _transform;

        private ParticleSystem[] _particles;


        public Effect(GameObject gameObject)
        {
            _transform = gameObject.transform;

            ExtractParticles(gameObject);
        }


        public void Play(Vector3 position, Quaternion rotation)
        {
            _transform.SetPositionAndRotation(position, rotation);
            for (int i = 0, length = _particles.Length; i < length; i++)
            {
                _particles[i].Play();
            }
        }


        private void ExtractParticles(GameObject gameObject)
        {
            // Includes inactive children, so particle systems that start disabled are still
            // played.
            _particles = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        }
    }
}
