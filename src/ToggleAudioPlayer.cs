/*
 * Forwards each toggle-selected clip and settings to GameUIAudioReceiver for playback.
 */
using UnityEngine;

public class ToggleAudioPlayer : BaseExtToggleAudioPlayer
{
    protected override void Play(AudioClip clip, Audio.Internal.UIAudioSettings settings)
    {
        GameUIAudioReceiver.I.Play(clip, settings);
    }
}
