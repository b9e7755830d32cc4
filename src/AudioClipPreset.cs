/*
 * Asset holding one fixed clip with an inspector volume and pitch, each held to 0–1 and defaulting
 * to 1, returned unchanged on every read.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Audio/Common/AudioClipPreset")]
public class AudioClipPreset : BaseAudioClipPreset
{
    [SerializeField]
    protected AudioClip _clip;
    [SerializeField, Range(0.0f, 1.0f)]
    protected float _volume = 1.0f;
    [SerializeField, Range(0.0f, 1.0f)]
    protected float _pitch = 1.0f;

    public override AudioClip clip { get { return _clip; } }
    public override float volume { get { return _volume; } }
    public override float pitch { get { return _pitch; } }
}
