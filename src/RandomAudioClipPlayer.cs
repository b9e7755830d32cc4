/*
 * Puts the container's randomClip on the source, then lets the base class set a pitch and play.
 */
using UnityEngine;

public class RandomAudioClipPlayer : RandomPitchAudioClipPlayer
{
    [SerializeField]
    private RandomAudioClipContainer _container;

    public override void Play()
    {
        _source.clip = _container.randomClip;
        base.Play();
    }
}
