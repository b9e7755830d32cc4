/*
 * Witch doctor musician whose play state is witchdoctor_idle_play and whose idle state is
 * witchdoctor_idle.
 */
using UnityEngine;

public class SWE_WitchDoctor : SWE_BaseMusician
{
    private static readonly int kPlayStateHash = Animator.StringToHash("witchdoctor_idle_play");
    private static readonly int kIdleStateHash = Animator.StringToHash("witchdoctor_idle");

    protected override int idleAnimStateHash => kIdleStateHash;
    protected override int playAnimStateHash => kPlayStateHash;
}
