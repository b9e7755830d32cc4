using UnityEngine;


public enum VehicleState
{
    Normal,
    Crashed,
    Crashed_Alive,
    //Race.
    RolledBack,
    AlmostStuck,
    Stuck,
    Fallen
}
