/*
 * Violin-playing polar bear musician whose play and idle states are named Play and Idle in its
 * Animator.
 */
using UnityEngine;

/// <summary> Polar bear with violin. </summary>
public class SWE_Polar : SWE_BaseMusician
{
    private static readonly int kPlayStateHash = Animator.StringToHash("Play");
    private static readonly int kIdleStateHash = Animator.StringToHash("Idle");

    protected override int idleAnimStateHash => kIdleStateHash;
    protected override int playAnimStateHash => kPlayStateHash;
}
