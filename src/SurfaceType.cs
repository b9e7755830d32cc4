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
    TasteOtherwise
}
