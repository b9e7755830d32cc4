/*
 * Two trigger phases, Enter and Exit, for an obstacle pass.
 */
using UnityEngine;

public enum ObstaclePassTriggerState
{
    Enter,
    Exit,
}
