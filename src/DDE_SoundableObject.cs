/*
 * Clickable object that plays a sound when clicked, but only while it is interactable. Two events
 * write _isInteractable: the object's own interactable-state change and the manager's search-state
 * change. Whichever fired last wins. Playback checks the source, picks a clip, skips if there is
 * no clip, then plays. Subclasses can override clip choice, playback or the click reaction.
 */
using BitStrap;
using UnityEngine;
using UnityEngine.EventSystems;

public class DDE_SoundableObject : DDE_ClickableObject
{
    [SerializeField] protected AudioSource _audioSource;
    [SerializeField, Optional] protected RandomAudioClipContainer _clipContainer;
    
    protected bool _isInteractable;

    /// <summary>
    /// Subscribes in Awake, so the manager singleton must already be reachable at that point.
    /// </summary>
    private void Awake()
    {
        RegisterCallbacks();
    }

    private void OnDestroy()
    {
        UnregisterCallbacks();
    }

    private void RegisterCallbacks()
    {
        interactableStateChanged += OnInteractableStateChanged; 
        DDE_Manager.I.searchStateChanged += OnSearchStateChanged;
    }

    private void UnregisterCallbacks()
    {
        interactableStateChanged -= OnInteractableStateChanged;

        if (!DDE_Manager.isDestroyed)
        {
            DDE_Manager.I.searchStateChanged -= OnSearchStateChanged;
        }
    }

    private void OnInteractableStateChanged(bool isInteractable)
    {
        _isInteractable = isInteractable;
    }

    protected void OnSearchStateChanged(bool isSearching)
    {
        _isInteractable = isSearching;
    }

    [Button]
    protected void PlayObjectSound()
    {
        if (!_audioSource) return;
        
        // Without a container the clip already assigned on the source is kept. If none is
        // assigned, the null check below stops playback.
        SetAudioClip();

        if (_audioSource.clip == null) return;

        PlaySoundInternal();
    }
    
    protected virtual void SetAudioClip()
    {
        SetClipFromContainerIfExist();
    }

    protected virtual void PlaySoundInternal()
    {
        _audioSource.Play();
    }

    protected virtual void SetClipFromContainerIfExist()
    {
        if (_clipContainer != null)
        {
            _audioSource.clip = _clipContainer.randomClip;
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are ignored until one of the two state events has set the flag to true.
        if (_isInteractable == false) return;

        OnClickInteraction();
    }

    protected virtual void OnClickInteraction()
    {
        PlayObjectSound();
    }
}
