/*
 * Serialized list of goat effect groups, exposed to the base container through items and keyed by
 * surface particle type; ExtractEffects then picks one effect kind per surface into a fresh
 * dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Pets/EffectContainers/Goat",
        fileName = "GoatEffectContainer")]
    public class GoatPetSurfaceEffectContainer :
        BasePetSurfaceEffectContainer<GoatPetSurfaceEffectGroup, GoatPetSurfaceEffectContainer.Pair>
    {
        public enum EffectType
        {
            Run,
            Jump,
            Slide,
        }

        [Serializable]
        public class Pair : BasePair { }

        [Serializable]
        public class PairList : CustomPropertyArray<Pair> { }

        [SerializeField]
        private PairList _groups = new PairList();

        /// <summary>
        /// The base container reads its entries through this property, which returns the serialized
        /// _groups list.
        /// </summary>
        protected override IList<Pair> items { get { return _groups.list; } }

        public Dictionary<SurfaceParticlesType, GameObject> ExtractEffects(EffectType type)
        {
            // Capacity is the container's count; each call builds a new dictionary with one entry
            // per container entry, so callers may keep or change it. A type value outside the
            // three cases adds nothing and leaves the dictionary empty.
            var result = new Dictionary<SurfaceParticlesType, GameObject>(count);
            foreach (var kv in _container)
            {
                var surfaceParticlesTypeKey = kv.Key;
                var value = kv.Value;
                switch (type)
                {
                    case EffectType.Run:
                        result.Add(surfaceParticlesTypeKey, value.run);
                        break;
                    case EffectType.Jump:
                        result.Add(surfaceParticlesTypeKey, value.jump);
                        break;
                    case EffectType.Slide:
                        result.Add(surfaceParticlesTypeKey, value.slide);
                        break;
                }
            }

            return result;
        }
    }
}
