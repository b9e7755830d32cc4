/*
 * An obstacle generator that, on each pick, returns the chuchunya attack trigger's ID with the
 * controller's attackProbability and otherwise uses the base choice.
 */
using UnityEngine;

using DALRITRO.Utilities;

public class NFB_ObstacleGenerator : DistanceMarkerDependentObstacleGenerator
{
    [SerializeField]
    private ChuchunyaController _controller;

    /// <summary>
    /// Stays -1 until Init looks the ID up; Init must run before Next.
    /// </summary>
    private int _triggerID = -1;

    public override void Init()
    {
        base.Init();
        FindChuchunyaTriggerID();
    }

    protected override int Next()
    {
        if (RandomUtility.GetLucky(_controller.attackProbability))
            return _triggerID;

        return base.Next();
    }

    private void FindChuchunyaTriggerID()
    {
        _triggerID = FindID<ChuchunyaAttackTrigger>();
    }
}
