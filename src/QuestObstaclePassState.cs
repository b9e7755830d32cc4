using UnityEngine;

/// <summary>
/// Performed is an alias of Success, so both share value zero.
/// </summary>
public enum QuestObstaclePassState
{
    Success,
    Performed = Success,
    Failure,
    Ignored,
    HareCarrotAttempt
}
