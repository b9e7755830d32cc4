/*
 * Makes a click, after the sound-handling base click, set the IsSearching trigger on the assigned
 * animator and raise the static objectClicked event. That one event is shared by every searchable
 * object whose click reaches this method.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

public class DDE_SearchableObject : DDE_SoundableObject
{
    public static event Action objectClicked;

    protected readonly int kSearchTriggerHash = Animator.StringToHash("IsSearching");
    [SerializeField]
    protected Animator _animator;

    protected override void OnClickInteraction()
    {
        base.OnClickInteraction();
        _animator.SetTrigger(kSearchTriggerHash);
        RaiseObjectClickedEvent();
    }

    protected void RaiseObjectClickedEvent()
    {
        DelegateUtility.InvokeSafe(objectClicked);
    }
}
