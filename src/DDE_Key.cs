/*
 * Visual for one key type, driven only through animator triggers for reveal, use and hide. It
 * keeps no state of its own, and DDE_KeySlotsManager picks instances by key type.
 */
using UnityEngine;

public class DDE_Key : MonoBehaviour
{
    private static readonly int kRevealTriggerHash = Animator.StringToHash("IsRevealing");
    private static readonly int kUseTriggerHash = Animator.StringToHash("IsUsing");
    private static readonly int kHideTriggerHash = Animator.StringToHash("IsHiding");

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private DDE_KeyType _keyType;

    public DDE_KeyType keyType
    {
        get
        {
            return _keyType;
        }
    }

    #region public methods
    public void Reveal()
    {
        _animator.SetTrigger(kRevealTriggerHash);
    }

    public void Use()
    {
        _animator.SetTrigger(kUseTriggerHash);
    }

    public void Hide()
    {
        _animator.SetTrigger(kHideTriggerHash);
    }
    #endregion
}
