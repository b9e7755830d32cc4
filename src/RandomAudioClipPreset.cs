/*
 * Preset that chooses among several clips and takes volume and pitch from ranges, calling Random
 * on every property read rather than caching a result.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Audio/Common/RandomAudioClipPreset")]
public class RandomAudioClipPreset : BaseAudioClipPreset
{
    [SerializeField]
    protected AudioClip[] _clips;
    [SerializeField, MinMaxRange(0.0f, 1.0f)]
    protected FloatRange _volume = new FloatRange(1.0f, 1.0f);
    [SerializeField]
    protected FloatRange _pitch = new FloatRange(1.0f, 1.0f);

    public override AudioClip clip {
        get {
            // An unset or empty array yields null, which UIAudioServer.Play ignores.
            return _clips.IsNullOrEmpty() ? null : _clips.Random();
        }
    }
    public override float volume { get { return _volume.Random(); } }
    public override float pitch { get { return _pitch.Random(); } }

    public AudioClip[] clips { get { return _clips; } }
    public FloatRange volumeRange { get { return _volume; } }
    public FloatRange pitchRange { get { return _pitch; } }
}
