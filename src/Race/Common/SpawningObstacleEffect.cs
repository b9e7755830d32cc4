/*
 * A concrete, otherwise empty effect type that closes the generic pooled spawning-effect base over
 * itself.
 */
using UnityEngine;

namespace Race.Common
{
    public class SpawningObstacleEffect : BaseSpawningObstacleEffect<SpawningObstacleEffect>
    {

    }
}
