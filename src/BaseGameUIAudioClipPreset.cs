/*
 * Preset asset whose Play sends its clip, volume and pitch to GameUIAudioReceiver, reading each
 * property once per call.
 */
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BaseGameUIAudioClipPreset : ScriptableObject
{
    public abstract AudioClip clip { get; }
    public abstract float volume { get; }
    public abstract float pitch { get; }

    public virtual void Play()
    {
        GameUIAudioReceiver.I.Play(clip, volume, pitch);
    }
}
