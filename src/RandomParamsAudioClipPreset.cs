/*
 * Preset with one fixed clip whose volume and pitch come from ranges, evaluated again on each
 * read; volume's range is held to 0–1 in the inspector, while pitch's has no limit.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Audio/Common/RandomParamsAudioClipPreset")]
public class RandomParamsAudioClipPreset : BaseAudioClipPreset
{
    [SerializeField]
    protected AudioClip _clip;
    [SerializeField, MinMaxRange(0.0f, 1.0f)]
    protected FloatRange _volume = new FloatRange(1.0f, 1.0f);
    [SerializeField]
    protected FloatRange _pitch = new FloatRange(1.0f, 1.0f);

    public override AudioClip clip { get { return _clip; } }
    public override float volume { get { return _volume.Random(); } }
    public override float pitch { get { return _pitch.Random(); } }

    public FloatRange volumeRange { get { return _volume; } }
    public FloatRange pitchRange { get { return _pitch; } }
}
