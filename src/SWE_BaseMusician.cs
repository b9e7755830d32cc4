/*
 * Base for musicians driven by SWE_MusiciansManager: each subclass supplies two state hashes, and
 * the start and finish calls play them on the shared Animator.
 */
using UnityEngine;

public abstract class SWE_BaseMusician : MonoBehaviour
{
    [SerializeField]
    protected Animator _animator = default(Animator);

    protected abstract int idleAnimStateHash { get; }
    protected abstract int playAnimStateHash { get; }


    public virtual void OnBossanovaFinish()
    {
        _animator.Play(idleAnimStateHash);
    }

    public virtual void OnBossanovaStart()
    {
        _animator.Play(playAnimStateHash);
    }
}
