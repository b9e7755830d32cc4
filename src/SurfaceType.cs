using UnityEngine;

public enum SurfaceType
{
    Ground,
    // Other names callers use for plain ground.
    Normal = Ground,
    Regular = Ground,
    FlyOver,
    HillFake,
    WallSplitFake,
    ObstacleZone,
    Bridge,
    Garden,
    LakeIce,
    Oil,
    TasteStrawberry,
    TasteVanilla,
    TasteChocolate,
    TasteOtherwise,
    // Other names callers use for the ridden track ground.
    Trace = Ground,
    Land = Ground,
    Road = Ground,
    Enhanced,
    Curb,
    Dirt,
    Boost,
    Teleport,
    OverObstacle,
    POI,
    Water,
    Pit,
    Void,
    RampUp,
    RampDown,
    FlyingRamp,
    DONT_USE,
    WALL,
    RAIL
}
