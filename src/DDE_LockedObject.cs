/*
 * Decides what a click on a lockable object does, based on whether it is unlocked and which keys
 * the manager's DDE_Chu carries. Locked clicks raise static locked or wrong-key events and set the
 * IsLocked trigger. A matching key unlocks the object through UseKey, and once unlocked, clicks
 * search and alternate between Open and Close. Each state change goes through UpdateState, which
 * stores the state and plays its clip.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

public class DDE_LockedObject : DDE_SearchableObject
{
    public enum State { Locked, Unlocked, Open, Close, }

    private readonly int kLockedTriggerHash = Animator.StringToHash("IsLocked");
    private readonly int kUnlockedTriggerHash = Animator.StringToHash("IsUnlocked");

    public static event Action lockedObjectClicked;
    public static event Action wrongKeyLockedClicked;
    public static event Action<DDE_KeyType> keyUsed;

    [SerializeField]
    protected DDE_KeyType _suitableKey;

    [Header("AudioClips")]
    [SerializeField]
    private AudioClip _lockedAudioClip;
    [SerializeField]
    private AudioClip _unlockedAudioClip;
    [SerializeField]
    private AudioClip _openAudioClip;
    [SerializeField]
    private AudioClip _closeAudioClip;

    protected bool _hasKeyToUnlock;
    protected bool _isUnlocked;
    /// <summary>
    /// Starts as Locked, the enum's first value, and is changed through UpdateState.
    /// </summary>
    protected State _currentState;

    protected override void OnClickInteraction()
    {
        // all interactions after unlocked
        if(_isUnlocked)
        {
            OnUnlockedObjInteraction();
            return;
        }

        // check number of keys
        DDE_Chu chu = UnitySemiSingleton<DDE_Manager>.I.chu;
        // Holding any key other than _suitableKey gives the wrong-key path, while holding none
        // gives the plain locked path. Neither path calls the base click, so no search trigger or
        // objectClicked event fires while locked.
        if(chu.HasAnyKey())
        {
            // contains exact key
            if(chu.HasKey(_suitableKey))
            {
                UseKey();
                return;
            }

            // other keys
            OnWrongKeyInteraction();
            return;
        }

        OnLockedObjInteraction();
    }

    protected void RaiseWrongKeyObjectClickedEvent()
    {
        DelegateUtility.InvokeSafe(wrongKeyLockedClicked);
        UpdateState(State.Locked);
    }

    protected void RaiseLockedObjectClickedEvent()
    {
        DelegateUtility.InvokeSafe(lockedObjectClicked);
        UpdateState(State.Locked);
    }

    protected void RaiseKeyUsedEvent(DDE_KeyType key)
    {
        DelegateUtility.InvokeSafe(keyUsed, key);
    }

    /// <summary>
    /// Performs no key check itself; OnClickInteraction calls it only after HasKey(_suitableKey).
    /// Overrides call this base first, so _isUnlocked and the Unlocked state are already set when
    /// their extra steps run.
    /// </summary>
    public virtual void UseKey()
    {
        _isUnlocked = true;
        _animator.SetTrigger(kUnlockedTriggerHash);
        RaiseKeyUsedEvent(_suitableKey);
        UpdateState(State.Unlocked);
    }

    protected virtual void UpdateState(State state)
    {
        _currentState = state;
        PlaySound();
    }

    protected void PlaySound()
    {
        // Reads _currentState, so UpdateState must store the state before calling this.
        switch(_currentState)
        {
            case State.Locked:
                _audioSource.clip = _lockedAudioClip;
                break;
            case State.Unlocked:
                _audioSource.clip = _unlockedAudioClip;
                break;
            case State.Open:
                _audioSource.clip = _openAudioClip;
                break;
            case State.Close:
                _audioSource.clip = _closeAudioClip;
                break;
        }
        _audioSource.Play();
    }

    protected virtual void OnUnlockedObjInteraction()
    {
        base.OnClickInteraction();
        // Example: after UseKey the state is Unlocked, which is not Close, so the first click
        // gives Open, the next Close, then Open again.
        UpdateState(_currentState == State.Close ? State.Open : State.Close);
    }

    protected void OnLockedObjInteraction()
    {
        RaiseLockedObjectClickedEvent();
        _animator.SetTrigger(kLockedTriggerHash);
    }

    protected void OnWrongKeyInteraction()
    {
        RaiseWrongKeyObjectClickedEvent();
        _animator.SetTrigger(kLockedTriggerHash);
    }
}
