/*
 * A barrel obstacle that reuses the box-obstacle behaviour and reports its own obstacle, damager
 * and snowface types. The visible body is shown again on each spawn and hidden when the barrel is
 * pushed back to its pool or explodes.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class BarrelController : BoxObstacle, IVehicleDamager, ISnowfaceExciter
{
    [SerializeField]
    private GameObject _body;
    [SerializeField]
    private SnowfaceTypeStableEnum _snowface;
    [SerializeField]
    private BaseAppliableSegmentGenerator _segmentGenerator;

    public override UsualObstacleType type
    {
        get { return UsualObstacleType.Barrel; }
    }

    public override DamagerType damagerType
    {
        get { return DamagerType.Barrel; }
    }

    public SnowfaceType snowfaceType
    {
        get { return (SnowfaceType)_snowface; }
    }

    public override BaseAppliableSegmentGenerator segmentGenerator
    {
        get { return _segmentGenerator; }
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);

        _body.SetActive(true);
    }

    public override void OnPush()
    {
        base.OnPush();

        _body.SetActive(false);
    }

    protected override void Explode()
    {
        base.Explode();

        _body.SetActive(false);
    }
}
