/*
 * Guitar musician that plays body states through SWE_BaseMusician and also sets a separate head
 * layer.
 */
using UnityEngine;

/// <summary> Boy with Guitar. </summary>
public class SWE_Raimond : SWE_BaseMusician
{
	/// <summary>
	/// Index of the Animator layer that holds the head states.
	/// </summary>
	private const int kHeadLayer = 1;

	private static readonly int kPlayStateHash = Animator.StringToHash("raimond_play");
	private static readonly int kPlayIdleStateHash = Animator.StringToHash("raimond_play_idle");
	private static readonly int kPlayHeadIdleStateHash = Animator.StringToHash("raimond_play_head_idle");
	private static readonly int kPlayHeadTuninStateHash = Animator.StringToHash("raimond_play_head_tuning");

	protected override int idleAnimStateHash => kPlayIdleStateHash;
	protected override int playAnimStateHash => kPlayStateHash;


    /// <summary>
    /// The base call plays the body state on the default layer, and the head layer is then set to
    /// its own idle, so both change together.
    /// </summary>
    public override void OnBossanovaStart()
    {
        base.OnBossanovaStart();
        _animator.Play(kPlayHeadIdleStateHash, kHeadLayer);
    }

    public override void OnBossanovaFinish()
    {
        base.OnBossanovaFinish();
        _animator.Play(kPlayHeadTuninStateHash, kHeadLayer);
    }
}
