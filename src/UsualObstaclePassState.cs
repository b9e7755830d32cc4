using UnityEngine;

/// <summary>
/// Usual obstacle outcomes; Undefined takes value three after the other three.
/// </summary>
public enum UsualObstaclePassState
{
    Success,
    Passive, 
    Failure,
    Undefined
}
