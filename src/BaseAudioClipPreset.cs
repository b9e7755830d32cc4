/*
 * Read-only contract for assets that supply a clip, volume and pitch for playback.
 */
using UnityEngine;

public abstract class BaseAudioClipPreset : ScriptableObject
{
    public abstract AudioClip clip { get; }
    public abstract float volume { get; }
    public abstract float pitch { get; }
}
