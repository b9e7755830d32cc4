/*
 * Plays whatever clip is on the source after setting its pitch from _pitchRange; Stop simply stops
 * the source.
 */
using UnityEngine;

public class RandomPitchAudioClipPlayer : BaseAudioClipPlayer
{
    [SerializeField]
    protected FloatRange _pitchRange = new FloatRange(1.0f, 1.0f);

    public override void Play()
    {
        _source.pitch = _pitchRange.Random();
        _source.Play();
    }

    public override void Stop()
    {
        _source.Stop();
    }
}
