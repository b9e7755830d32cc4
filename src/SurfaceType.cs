using UnityEngine;

public enum SurfaceType
{
    Ground,
    FlyOver,
    HillFake,
    WallSplitFake,
    ObstacleZone,
    Bridge,
    Garden,
    LakeIce,
    Oil
}
