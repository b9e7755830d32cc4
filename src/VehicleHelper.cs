/*
 * Builds a lookup from surface particle type to the effect object for one vehicle action. It walks
 * every group in the container and picks the brake, jump or ride particles by the requested type.
 */
using System.Collections.Generic;
using UnityEngine;

public static class VehicleHelper 
{
    public static Dictionary<SurfaceParticlesType, GameObject> ExtractEffects
    (
        VehicleEffectsContainer container, 
        VehicleEffectsType type
    )
    {
        // Sized to the container count because each group adds at most one entry.
        var effectObjects = new Dictionary<SurfaceParticlesType, GameObject>(container.count);

        foreach (KeyValuePair<SurfaceParticlesType, VehicleEffectsGroup> pair in container)
        {
            SurfaceParticlesType particlesType = pair.Key;
            VehicleEffectsGroup group = pair.Value;
            switch (type)
            {
                case VehicleEffectsType.Brake:
                    // Add throws on a duplicate key, so the container must hold each surface type
                    // only once.
                    effectObjects.Add(particlesType, group.groundBrakeParticles);
                    break;
                case VehicleEffectsType.Jump:
                    effectObjects.Add(particlesType, group.groundJumpParticles);
                    break;
                // For a type not listed here nothing is added, and the result is an empty
                // dictionary.
                case VehicleEffectsType.Ride:
                    effectObjects.Add(particlesType, group.groundRideParticles);
                    break;
            }
        }

        return effectObjects;
    }
}
