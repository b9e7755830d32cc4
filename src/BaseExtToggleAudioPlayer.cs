/*
 * Picks the on or off clip and settings from the toggle's new state and hands both to a subclass's
 * Play.
 */
using UnityEngine;

public abstract class BaseExtToggleAudioPlayer : BaseToggleAudioPlayer
{
    protected abstract void Play(AudioClip clip, Audio.Internal.UIAudioSettings settings);

    protected override void OnToggle(bool state)
    {
        AudioClip clip = null;
        Audio.Internal.UIAudioSettings settings = Audio.Internal.UIAudioSettings.Default;

        // Turning on plays _onAudio with _onSettings; turning off plays _offAudio with
        // _offSettings.
        if (state)
        {
            clip = _onAudio;
            settings = _onSettings;
        }
        else
        {
            clip = _offAudio;
            settings = _offSettings;
        }

        Play(clip, settings);
    }
}
