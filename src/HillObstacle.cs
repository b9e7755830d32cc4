/*
 * Hill section that is also a permanent vehicle damager. It supplies a predefined segment
 * generator for its surface, switches on its pass, engine-cut and engine-restart triggers at
 * spawn, and switches them off again when pushed.
 */
using UnityEngine;


public class HillObstacle : BaseUsualObstacle, IVehicleDamager
{
    [SerializeField] PredefinedSegmentGenerator _segmentGenerator = default;
    [Space]
    [SerializeField] HillInternal.HillEngineCutTrigger _engineCutTrigger = default;
    [SerializeField] HillInternal.HillEngineRestartTrigger _engineRestartTrigger = default;

    public override UsualObstacleType type { get { return UsualObstacleType.Hill; } }

    public override BaseAppliableSegmentGenerator segmentGenerator { get { return _segmentGenerator; } }


    #region IVehicleDamager
    /// <summary>
    /// The explicit interface member maps IVehicleDamager.transform to the component's own
    /// transform.
    /// </summary>
    Transform IVehicleDamager.transform { get { return transform; } }
    public DamagerType damagerType { get { return DamagerType.Hill; } }
    public DamagerGroup damagerGroup { get { return DamagerGroup.Permanent; } }
    #endregion


    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);

        _passTrigger.state = true;

        _engineCutTrigger.state = true;
        _engineRestartTrigger.state = true;
    }

    public override void OnPush()
    {
        base.OnPush();

        // Turning all three triggers off on push means a pooled hill reacts to nothing until its
        // next OnSpawn.
        _passTrigger.state = false;

        _engineCutTrigger.state = false;
        _engineRestartTrigger.state = false;
    }
}
