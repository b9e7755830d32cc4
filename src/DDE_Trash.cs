/*
 * Searchable trash bin that reacts to the mummy's garbage phrase. It resets its animation, fires
 * the search trigger, and plays an open or close sound that alternates on each call.
 */
using UnityEngine;
using UnityEngine.Events;

public class DDE_Trash : DDE_SearchableObject
{
    [SerializeField] private AudioClip _openClip;
    [SerializeField] private AudioClip _closeClip;
    
    private static readonly int kIdleStateHash = Animator.StringToHash("trash_idle");

    private bool _isOpen;

    private void Start()
    {
        DDE_Manager.I.BindDialogueEventOnPrimary(DDE_DialogueEventName.MummyGarbagePhrase, OnGarbagePhrase);
    }

    [BitStrap.Button]
    private void OnGarbagePhrase()
    {
        // Jumps to the idle state first, so the search trigger starts from the same animator state
        // each time.
        _animator.Play(kIdleStateHash);
        _animator.SetTrigger(kSearchTriggerHash);
        
        PlayObjectSound();
        UpdateState();
    }

    protected override void SetAudioClip()
    {
        // The flag is read before UpdateState flips it. The first call plays _openClip and sets
        // _isOpen, and the next call plays _closeClip.
        _audioSource.clip = _isOpen ? _closeClip : _openClip;
    }

    private void UpdateState()
    {
        _isOpen = !_isOpen;
    }
}
