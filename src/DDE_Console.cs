/*
 * Flips an open flag on each click and picks a random clip from the open or close set based on
 * that flag.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class DDE_Console : DDE_SearchableObject
{
    [SerializeField]
    private AudioClip[] _openClips;
    [SerializeField]
    private AudioClip[] _closeClips;

    private bool _isOpen;

    protected override void OnClickInteraction()
    {
        base.OnClickInteraction();
        // The flip comes after the base click, so anything the base runs during the click sees the
        // previous value.
        _isOpen = !_isOpen;
    }

    protected override void SetAudioClip()
    {
        AudioClip[] clips = _isOpen ? _openClips : _closeClips;
        _audioSource.clip = clips.Random();
    }
}
