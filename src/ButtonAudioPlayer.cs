/*
 * Plays the press clip with the stored settings through GameUIAudioReceiver on each click.
 */
using UnityEngine;

public class ButtonAudioPlayer : BaseButtonAudioPlayer
{
    protected override void OnButton()
    {
        GameUIAudioReceiver.I.Play(_pressAudio, _settings);
    }
}
