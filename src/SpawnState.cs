using UnityEngine;

public enum SpawnState
{
    // Used to attach trigger collider.
    Ok,
    // Used to make object persist.
    Keep,
    // Used to destroy object.
    Drop,
    // Used to delete object and spawn another.
    Replace,
    // Counted by generators that stop after a number of spawns without room.
    NotEnoughArea
}
