/// <summary>
/// Ice pit variant of PitObstacle, reporting IcePit as both obstacle and damager type.
/// </summary>
public class IcePitObstacle : PitObstacle
{
    public override UsualObstacleType type { get { return UsualObstacleType.IcePit; } }
    public override DamagerType damagerType { get { return DamagerType.IcePit; } }
}
