/// <summary>
/// Thorns pit variant of PitObstacle, reporting ThornsPit as both obstacle and damager type.
/// </summary>
public class ThornsPitObstacle : PitObstacle
{
    public override UsualObstacleType type { get { return UsualObstacleType.ThornsPit; } }
    public override DamagerType damagerType { get { return DamagerType.ThornsPit; } }
}
