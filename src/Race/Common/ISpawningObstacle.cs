/*
 * Obstacle contract that adds a spawn callback taking a 2D point and a switch for the pass
 * trigger.
 */
using UnityEngine;

namespace Race.Common {
    public interface ISpawningObstacle : IObstacle {
        void OnSpawn(Vector2 point);
        void SetPassTriggerState(bool state);
    }
}
