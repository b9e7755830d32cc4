/*
 * Instantiates one copy of each effect prefab under the given parent and returns the copies keyed
 * by the same particle types, ready to hand to Link.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SurfaceEffectHelper
{
    public static Dictionary<SurfaceParticlesType, GameObject> InstantiateEffectObjects(Dictionary<SurfaceParticlesType, GameObject> effectPrefabs, Transform parent)
    {
        Dictionary<SurfaceParticlesType, GameObject> effectObjects = new Dictionary<SurfaceParticlesType, GameObject>(effectPrefabs.Count);
        foreach (var kvp in effectPrefabs)
        {
            var type = kvp.Key;
            GameObject effect = Object.Instantiate(kvp.Value, parent);

            effectObjects.Add(type, effect);
        }
        return effectObjects;
    }
}
