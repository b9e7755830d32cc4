/*
 * Fires an animator trigger on every kick; Init must run first so the trigger name is hashed.
 */
using UnityEngine;

public class KickableAnimatorTrigger : MonoBehaviour, IKickObserver
{
    [SerializeField]
    private string      _triggerName;

    [SerializeField]
    private Animator    _animator;

    private int _triggerHash;

    public void Init()
    {
        _triggerHash   = Animator.StringToHash(_triggerName);
    }

    public void OnKick(IKicker kicker)
    {
        // Kicks that arrive before the animator is initialized are ignored.
        if(_animator.isInitialized)
        {
            _animator.SetTrigger(_triggerHash);
        }
    }
}
