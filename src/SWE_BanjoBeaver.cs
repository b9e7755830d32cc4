/*
 * Plays the beaver applause state on the assigned Animator when the bossanova outro finishes; the
 * handler is added to the static event in Awake and removed in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// Beavers with banjo
/// </summary>
public class SWE_BanjoBeaver : MonoBehaviour
{
    private static readonly int kApplauseStateHash = Animator.StringToHash("beaver_applause");

    [SerializeField]
    private Animator _animator = default(Animator);

    private void Awake()
    {
        SWE_Bossanova.onBossanovaOutroFinished += OnBossanovaFinished;
    }

    private void OnDestroy()
    {
        SWE_Bossanova.onBossanovaOutroFinished -= OnBossanovaFinished;
    }

    private void OnBossanovaFinished(bool _)
    {
        _animator.Play(kApplauseStateHash);
    }
}
