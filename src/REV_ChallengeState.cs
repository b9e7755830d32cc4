/*
 * Five challenge states, None, Play, Left, Won and Failed, valued zero to four.
 */
using UnityEngine;

public enum REV_ChallengeState
{
    None,
    Play,
    Left,
    Won,
    Failed,
}
