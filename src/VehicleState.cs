using UnityEngine;


public enum VehicleState
{
    Normal,
    // Other names callers use for the normal riding state.
    Running = Normal,
    Alive = Normal,
    Initial = Normal,
    Crashed,
    Crashed_Alive,
    //Race.
    RolledBack,
    AlmostStuck,
    Stuck,
    Fallen,
    Landed,
    Parachuting,
    Hovering,
    InAir
}
