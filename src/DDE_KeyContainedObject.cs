/*
 * Hides a key in a searchable object. The first click plays the search with IsFindingKey set and
 * marks the key as found. It also blocks interaction through the shared interactable event and
 * plays the key and object sounds. AnimEvent_KeyFinded then unblocks interaction and raises
 * onKeyFound with the key type; every later click is an ordinary search.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

public class DDE_KeyContainedObject : DDE_SearchableObject 
{
    private static readonly int kFindKeyParameterHash = Animator.StringToHash("IsFindingKey");

    public static event Action<DDE_KeyType> onKeyFound;
    [SerializeField]
    protected AudioSource _keyFindSource;
    [SerializeField]
    private DDE_KeyType _keyType;

    private bool _keyFound;

    protected override void OnClickInteraction()
    {
        if(!_keyFound)
        {
            _animator.SetTrigger(kSearchTriggerHash);
            _animator.SetBool(kFindKeyParameterHash, true);
            _keyFound = true;
            ChangeInteractableState(false);
            PlayKeyFindClip();
            PlayObjectSound();
        }
        else
        {
            base.OnClickInteraction();
        }
    }

    private void AnimEvent_KeyFinded()
    {
        ChangeInteractableState(true);
        DelegateUtility.InvokeSafe(onKeyFound, _keyType);
    }

    /// <summary>
    /// Skips playback when no key source or no clip is assigned, so the key clip is optional.
    /// </summary>
    protected void PlayKeyFindClip()
    {
        if(_keyFindSource == null)
        {
            return;
        }

        if(_keyFindSource.clip == null)
        {
            return;
        }

        _keyFindSource.Play();
    }
}
