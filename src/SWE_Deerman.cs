/*
 * Deerman musician that supplies the deerman play and play-idle state hashes, which
 * SWE_BaseMusician plays on bossanova start and finish.
 */
using UnityEngine;

public class SWE_Deerman : SWE_BaseMusician
{
    private static readonly int kPlayStateHash = Animator.StringToHash("deerman_play");
    private static readonly int kIdleStateHash = Animator.StringToHash("deerman_play_idle");

    protected override int idleAnimStateHash => kIdleStateHash;
    protected override int playAnimStateHash => kPlayStateHash;
}
