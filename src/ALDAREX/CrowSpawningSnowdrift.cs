/*
 * A snowdrift obstacle with a spawning controller. It is initialised with the transform at
 * instantiation and spawns at the obstacle's point after the base spawn, and it can toggle its
 * inherited pass trigger.
 */
using Race.Common;
using UnityEngine;

namespace ALDAREX {
    public class CrowSpawningSnowdrift : SnowdriftObstacle, ISpawningObstacle {
        [SerializeField]
        private SpawningController _spawner;

        #region Spawning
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
