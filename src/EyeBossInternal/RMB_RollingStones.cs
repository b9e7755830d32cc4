/*
 * Eye boss variant of the rolling stones obstacle that adds no behaviour.
 */
namespace EyeBossInternal
{
public class RMB_RollingStones : RollingStonesObstacle
{
}
}
