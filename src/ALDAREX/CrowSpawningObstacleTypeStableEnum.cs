/*
 * Serializable wrapper around CrowSpawningObstacleType. The implicit conversion builds a wrapper
 * by setting the inherited _value.
 */
using System;

namespace ALDAREX {
    [Serializable]
    public class CrowSpawningObstacleTypeStableEnum : StableEnum<CrowSpawningObstacleType> {
        public static implicit operator CrowSpawningObstacleTypeStableEnum(CrowSpawningObstacleType value) {
            return new CrowSpawningObstacleTypeStableEnum { _value = value };
        }
    }
}
