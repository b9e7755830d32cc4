/*
 * A random box obstacle that carries a crow spawning type and a spawning controller. The spawner
 * is given the obstacle's transform at instantiation and spawns at the obstacle's point after the
 * base spawn. SetPassTriggerState toggles the inherited pass trigger.
 */
using Race.Common;
using UnityEngine;

namespace ALDAREX {
    public class CrowSpawningRandomBoxObstacle : RandomBoxObstacle, ICrowSpawningObstacle {
        [SerializeField]
        private SpawningController _spawner;

        [SerializeField]
        private CrowSpawningObstacleTypeStableEnum _spawningType;

        #region Spawning
        public CrowSpawningObstacleType spawningType => _spawningType.value;

        public void SetPassTriggerState(bool state) => _passTrigger.state = state;
        #endregion

        public override void OnInstantiate() {
            base.OnInstantiate();

            _spawner.Init(_transform);
        }

        public override void OnSpawn(Vector2 point) {
            base.OnSpawn(point);

            _spawner.Spawn(point);
        }
    }
}
