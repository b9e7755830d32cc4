/*
 * A barrel obstacle that also drops itself into place. OnInstantiate hands the barrel's own
 * transform to the SpawningController. OnSpawn, after the base placement, starts that controller's
 * drop and spawn sound from the same point.
 */
using UnityEngine;

namespace Race.Common
{
    public class SpawningBarrelController : BarrelController, ISpawningObstacle
    {
        [SerializeField]
        private SpawningController _spawner;

        public void SetPassTriggerState(bool state)
        {
            _passTrigger.state = state;
        }

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            _spawner.Init(_transform);
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);

            _spawner.Spawn(point);
        }
    }
}
