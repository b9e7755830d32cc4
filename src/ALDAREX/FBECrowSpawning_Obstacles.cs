/*
 * Lists the kinds of spawnable obstacle, and an interface through which each spawning obstacle
 * reports its kind.
 */
using Race.Common;

namespace ALDAREX {
    public enum CrowSpawningObstacleType {
        Barrel,
        Box,
        Snowdrift,
        Stone,
        WoodLog,
    }

    public interface ICrowSpawningObstacle : ISpawningObstacle, IObstacle {
        CrowSpawningObstacleType spawningType { get; }
    }
}
