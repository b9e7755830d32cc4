/// <summary>
/// Bones pit variant of PitObstacle, reporting BonesPit as both obstacle and damager type.
/// </summary>
public class BonesPitObstacle : PitObstacle
{
    public override UsualObstacleType type { get { return UsualObstacleType.BonesPit; } }
    public override DamagerType damagerType { get { return DamagerType.BonesPit; } }
}
