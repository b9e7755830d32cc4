/*
 * Wolf musician with the usual play and idle states, plus public TuningTurn and MickTurn methods
 * that play turn states directly on the Animator outside the start and finish flow.
 */
using UnityEngine;

public class SWE_Wolf : SWE_BaseMusician
{
    private static readonly int kPlayTuningTurnStateHash = Animator.StringToHash("wolf_play_tuning_turn");
    private static readonly int kPlayMickTurnStateHash = Animator.StringToHash("wolf_play_mick_turn");
    private static readonly int kIdleAnimStateHash = Animator.StringToHash("wolf_play_idle");
    private static readonly int kPlayAnimStateHash = Animator.StringToHash("wolf_play");

    protected override int idleAnimStateHash => kIdleAnimStateHash;
    protected override int playAnimStateHash => kPlayAnimStateHash;


    public void TuningTurn() => _animator.Play(kPlayTuningTurnStateHash);
    public void MickTurn() => _animator.Play(kPlayMickTurnStateHash);
}
