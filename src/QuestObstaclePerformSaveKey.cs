using UnityEngine;

/// <summary> 
/// Determines in which journal list the effect should increase quest progress.
/// </summary>
public enum QuestObstaclePerformSaveKey
{
    RareTree,
    DeadTree,
    YoungTree,
    Snowmen,
    Blueberry,
    /// <summary>
    /// COUNT equals the number of save keys before it (5); DUMMY falls outside that range.
    /// </summary>
    COUNT,
    DUMMY
}
