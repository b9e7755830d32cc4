/*
 * An effect keyed by its serialized crow spawning type. The explicit IKeyValuePair members give
 * that type as the key and the effect itself as the value, so the container can look it up.
 */
using Race.Common;
using UnityEngine;

namespace ALDAREX {
    public class CrowSpawningObstacleEffect : BaseSpawningObstacleEffect<CrowSpawningObstacleEffect>, IKeyValuePair<CrowSpawningObstacleType, CrowSpawningObstacleEffect> {
        [SerializeField]
        private CrowSpawningObstacleTypeStableEnum _spawningType;

        public CrowSpawningObstacleType spawningType => _spawningType.value;

        CrowSpawningObstacleType IKeyValuePair<CrowSpawningObstacleType, CrowSpawningObstacleEffect>.key => _spawningType;
        CrowSpawningObstacleEffect IKeyValuePair<CrowSpawningObstacleType, CrowSpawningObstacleEffect>.value => this;
    }
}
