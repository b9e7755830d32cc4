/*
 * A barrel spawning obstacle tagged with a serialized crow spawning type, exposed through
 * ICrowSpawningObstacle.
 */
using Race.Common;
using UnityEngine;

namespace ALDAREX {
    public class CrowSpawningBarrelObstacle : SpawningBarrelController, ICrowSpawningObstacle {
        [SerializeField]
        private CrowSpawningObstacleTypeStableEnum _spawningType;

        public CrowSpawningObstacleType spawningType => _spawningType.value;
    }
}
